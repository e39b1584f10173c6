/*
 * Drives Tutorial1 through its real message loop: a timer fires once the window is up, the test
 * then captures the screen or raises key-up events, and the Tutorial1 constructor returns only
 * after the window closes, so assertions run on the finished state.
 */
namespace ManagedDirectX.Tutorials.Tests
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using Xunit;

	public class Tutorial1Tests
	{
		// Runs the program as Main does: act is called once the window is up, and the constructor
		// returns only when the window is gone.
		private static Tutorial1 Run(Action<Form> act)
		{
			// Ticks arrive inside the loop the constructor runs, so act sees a live form; stopping
			// first keeps act from running twice.
			Timer timer = new Timer();
			timer.Interval = 500;
			timer.Tick += delegate
			{
				timer.Stop();
				act(Application.OpenForms[0]);
			};
			timer.Start();
			return new Tutorial1();
		}

		private static void Press(Form form, Keys key)
		{
			// OnKeyUp is protected, so reflection raises the form's KeyUp handlers as a real key
			// release would.
			typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(form, new object[] { new KeyEventArgs(key) });
		}

		[Fact]
		public void ShowsTitleAndCaptionThenEnterCloses()
		{
			Color colour = Color.FromArgb(0, 128, 255);
			using (Bitmap title = new Bitmap(640, 480))
			{
				using (Graphics graphics = Graphics.FromImage(title))
					graphics.Clear(colour);
				// Saved beside the program as its title image, a solid colour the centre pixel can
				// match.
				title.Save(Application.StartupPath + "/title.bmp", ImageFormat.Bmp);
			}
			Bitmap screen = new Bitmap(634, 448);
			Tutorial1 tutorial = Run(form =>
			{
				using (Graphics graphics = Graphics.FromImage(screen))
					graphics.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, screen.Size);
				Press(form, Keys.Enter);
			});

			Assert.True(tutorial.IsDisposed);
			// 317,224 is the middle of the 634 by 448 capture.
			Assert.Equal(colour.ToArgb(), screen.GetPixel(317, 224).ToArgb());
			bool white = false, black = false;
			// The band x 10 to 609, y 10 to 25 must hold both pure white and pure black pixels.
			for (int x = 10; x < 610; x++)
				for (int y = 10; y < 26; y++)
				{
					int pixel = screen.GetPixel(x, y).ToArgb();
					white |= pixel == Color.White.ToArgb();
					black |= pixel == Color.Black.ToArgb();
				}
			Assert.True(white && black);
		}

		[Fact]
		public void OnlyEnterOrEscapeClose()
		{
			bool openAfterOtherKey = false;
			Tutorial1 tutorial = Run(form =>
			{
				Press(form, Keys.A);
				// Created is still true only if the A key left the window open.
				openAfterOtherKey = form.Created;
				Press(form, Keys.Escape);
			});

			Assert.True(openAfterOtherKey);
			Assert.True(tutorial.IsDisposed);
		}
	}
}
