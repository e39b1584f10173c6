// Stand-in for Managed DirectX's DirectDraw (a display device, not rebuilt): surfaces are bitmaps in memory, and Flip paints the front one into its clipper's window.
namespace Microsoft.DirectX.DirectDraw
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	public enum CooperativeLevelFlags { Normal, FullscreenExclusive }
	public enum DrawFastFlags { Wait }
	public enum FlipFlags { Wait }
	public class WasStillDrawingException : Exception {}
	public class SurfaceLostException : Exception {}

	public class Device
	{
		internal Size Mode = Screen.PrimaryScreen.Bounds.Size;

		// Nothing is exclusive here: the program keeps an ordinary window.
		public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags) {}

		public void SetDisplayMode(int width, int height, int bitsPerPixel, int refreshRate, bool option)
		{
			this.Mode = new Size(width, height);
		}

		public void RestoreDisplayMode()
		{
			this.Mode = Screen.PrimaryScreen.Bounds.Size;
		}

		// This display never loses a surface, so there is nothing to bring back.
		public void RestoreAllSurfaces() {}

		// This device holds nothing beyond its surfaces, which are released on their own.
		public void Dispose() {}
	}

	public class SurfaceCaps
	{
		public bool PrimarySurface, Flip, Complex, OffScreenPlain, BackBuffer;
	}

	public class SurfaceDescription
	{
		public SurfaceCaps SurfaceCaps = new SurfaceCaps();
		public int BackBufferCount, Width, Height;

		public void Clear()
		{
			this.SurfaceCaps = new SurfaceCaps();
			this.BackBufferCount = this.Width = this.Height = 0;
		}
	}

	public class Clipper
	{
		public Control Window;

		public Clipper(Device device) {}

		public void Dispose()
		{
			this.Window = null;
		}
	}

	public class Surface : IDisposable
	{
		private Bitmap bitmap;
		private Surface backBuffer;
		public Clipper Clipper;
		public Color ForeColor = Color.White;

		private Surface(Size size)
		{
			this.bitmap = new Bitmap(size.Width, size.Height);
		}

		public Surface(SurfaceDescription description, Device device)
			: this(description.SurfaceCaps.PrimarySurface ? device.Mode : new Size(description.Width, description.Height))
		{
			if (description.BackBufferCount == 1)
				this.backBuffer = new Surface(device.Mode);
		}

		public Surface(string file, SurfaceDescription description, Device device)
		{
			// Read through a stream, where MONO_IOMAP maps a backslash path; Image.FromFile would not.
			using (Stream stream = File.OpenRead(file))
			using (Image image = Image.FromStream(stream))
				this.bitmap = new Bitmap(image);
		}

		public Surface GetAttachedSurface(SurfaceCaps caps)
		{
			return caps.BackBuffer ? this.backBuffer : null;
		}

		public void ColorFill(Color color)
		{
			using (Graphics graphics = Graphics.FromImage(this.bitmap))
				graphics.Clear(color);
		}

		public void DrawText(int x, int y, string text, bool option)
		{
			using (Graphics graphics = Graphics.FromImage(this.bitmap))
			using (Brush brush = new SolidBrush(this.ForeColor))
				graphics.DrawString(text, Control.DefaultFont, brush, x, y);
		}

		public void DrawFast(int x, int y, Surface source, DrawFastFlags flags)
		{
			using (Graphics graphics = Graphics.FromImage(this.bitmap))
				graphics.DrawImageUnscaled(source.bitmap, x, y);
		}

		public void Flip(Surface target, FlipFlags flags)
		{
			Bitmap shown = target.bitmap;
			target.bitmap = this.bitmap;
			this.bitmap = shown;
			using (Graphics graphics = this.Clipper.Window.CreateGraphics())
				graphics.DrawImageUnscaled(shown, 0, 0);
		}

		public void Dispose()
		{
			this.bitmap.Dispose();
		}
	}
}
