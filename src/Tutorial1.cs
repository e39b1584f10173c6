/*
 * Runs a borderless form as a full-screen 640x480, 16-bit DirectDraw display that shows a bitmap
 * with a line of text over it until Escape or Enter is released. InitDirectDraw builds the device,
 * a primary surface with one back buffer, a clipper and two offscreen surfaces. The constructor
 * then loops, calling Draw to blit into the back buffer and flip it, and RestoreSurfaces rebuilds
 * surface contents after a loss.
 */
namespace ManagedDirectX.Tutorials
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.DirectX.DirectDraw;

	public class Tutorial1 : System.Windows.Forms.Form
	{
		private Microsoft.DirectX.DirectDraw.Device display = null;
		private System.ComponentModel.Container components = null;

		private Surface front = null;
		private Surface back = null;
		private Surface title = null;
		private Surface text = null;
		private Clipper clip = null;
		private string titlescreen = System.Windows.Forms.Application.StartupPath + @"\title.bmp";

		public Tutorial1()
		{
			InitializeComponent();
			InitDirectDraw();
			this.Cursor.Dispose();
			this.Show();

			// The constructor only returns once the form is destroyed, for example by Close in the
			// key handler, so Application.Exit in Main runs after this loop ends.
			while (this.Created)
			{
				Draw();
				Application.DoEvents();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Runs only on explicit disposal; it puts back the desktop mode, drops exclusive
                // access taken in InitDirectDraw and releases the surfaces, clipper and device.
                display.RestoreDisplayMode();
				display.SetCooperativeLevel(this, CooperativeLevelFlags.Normal);
				text.Dispose();
				title.Dispose();
				back.Dispose();
				front.Dispose();
				clip.Dispose();
				display.Dispose();

				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = Color.Black;
			this.ClientSize = new System.Drawing.Size(634, 448);
			this.FormBorderStyle = FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "Tutorial1";
			this.Text = "Tutorial 1";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Tutorial1_KeyUp);
		}
		[STAThread]
		private static void Main()
		{
			new Tutorial1();
			Application.Exit();
		}

		private void Draw()
		{
			if (front == null) return;
			if (this.WindowState == FormWindowState.Minimized)
			return;

			try
			{
				// The title goes down first so the text blitted at (10,10) lands on top of it;
				// Flip then shows the finished back buffer.
				back.DrawFast(0, 0, title, DrawFastFlags.Wait);
				back.DrawFast(10, 10, text, DrawFastFlags.Wait);
				front.Flip(back, FlipFlags.Wait);
			}
			catch( WasStillDrawingException ) {}
			catch( SurfaceLostException )
			{
				// A lost surface keeps its memory but not its pixels, so the frame is skipped and
				// the content rebuilt. A still-drawing device just skips the frame.
				RestoreSurfaces();
			}
		}

		private void RestoreSurfaces()
		{
			SurfaceDescription surfaceDescription = new SurfaceDescription();

			
			display.RestoreAllSurfaces();
			
			// RestoreAllSurfaces leaves the text surface blank, so its line is drawn again. The
			// title is loaded anew from the bitmap file.
			text.ColorFill(Color.Black);
			text.DrawText(0, 0, "Managned DirectX Tutorial 1 - Press Enter or Escape to exit", true);

			title.Dispose();
			title = null;
			title = new Surface(titlescreen, surfaceDescription, display);
		}

		private void InitDirectDraw()
		{
			SurfaceDescription surfaceDescription = new SurfaceDescription();

			display = new Device();
			display.SetCooperativeLevel(this, CooperativeLevelFlags.FullscreenExclusive);
			display.SetDisplayMode(640, 480, 16, 0, false);

			surfaceDescription.SurfaceCaps.PrimarySurface = true;
			surfaceDescription.SurfaceCaps.Flip = true;
			surfaceDescription.SurfaceCaps.Complex  = true;
			surfaceDescription.BackBufferCount = 1;
			// Flip and Complex with BackBufferCount 1 create the primary with one attached back
			// buffer, which is fetched below as back.
			front = new Surface(surfaceDescription, display);
			surfaceDescription.Clear();
		
			SurfaceCaps surfaceCaps = new SurfaceCaps();
			surfaceCaps.BackBuffer = true;
			back = front.GetAttachedSurface(surfaceCaps);

			clip = new Clipper(display);
			clip.Window = this;
			front.Clipper = clip;
			surfaceDescription.Clear();

			title = new Surface(titlescreen, surfaceDescription, display);
			surfaceDescription.Clear();

			// 600x16 offscreen surface holds the single line of text.
			surfaceDescription.Width = 600;
			surfaceDescription.Height = 16;
			surfaceDescription.SurfaceCaps.OffScreenPlain = true;
			text = new Surface(surfaceDescription, display);
			text.ColorFill(Color.Black);
			text.ForeColor = Color.White;
			text.DrawText(0, 0, "Managned DirectX Tutorial 1 - Press Enter or Escape to exit", true);
		}

		private void Tutorial1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.Enter))
				Close();	
		}
	}
}
