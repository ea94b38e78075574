/*
 * Shows live frames from an Iidk.Client inside a WinForms control. Setup creates the receiver once
 * and stores the camera settings. Start connects, and asks for video once the connection is made.
 * Frames arrive on the receiver's events, are optionally limited by ClientFrameRate and are passed
 * to the UI thread. There the previous image is disposed and the control repaints. Painting scales
 * the image to fit, centred, and fills only the strips around it with BackColor.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AreaSelector.Plugin;
using DRAREREX.Misc;
using Iidk;

namespace Figures.GUI
{
	public class VideoControl : Control
	{
		Client _videoReceiver;
		protected string Parameters { get; set; }
		protected string CameraSourceType { get; set; }
		protected string CameraId { get; set; }
		protected string CameraIp { get; set; }
		protected NextGateSettings NextSettings { get; set; }
		public int ClientFrameRate { get; set; }
		private Image _image;
		private Stopwatch _frameTimer;
		public Image CurrentImage
		{
			get { return _image; }
			set
			{
				_image = value;
				Invalidate();
			}
		}
		public VideoControl()
		{
			InitializeComponent();
			_frameTimer = Stopwatch.StartNew();
		}
		private void InitializeComponent()
		{
			BackColor = Color.Black;
			this.Name = this.GetType().Name;
			this.Size = new System.Drawing.Size(439, 405);
			this.Resize += new System.EventHandler(this.VideoControl_Resize);
			this.SizeChanged += new System.EventHandler(this.VideoControl_SizeChanged);
			DoubleBuffered = true;
		}
		public void Setup(String ip, String camera, String cameraSourceType, String parameters, NextGateSettings nextSettings)
		{
			// A receiver that already exists is kept. Only the stored settings below are updated,
			// and Start uses them to build a new receiver after Stop.
			if (_videoReceiver == null)
			{
				if (nextSettings != null)
				{
					String tempPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "NGPlay");
					_videoReceiver = new Iidk.Client(Guid.NewGuid().ToString(), ip, 20111, Client.ResponceType.ResponceTypeRaw, false, true, nextSettings.Login, nextSettings.Pwd, tempPath);
				}
				else
				{
					_videoReceiver = new Iidk.Client(Guid.NewGuid().ToString(), ip, 900, Client.ResponceType.ResponceTypeRaw, false, false, "", "", "");
				}
				_videoReceiver.OnBitmap += videoReceiver_OnBitmap;
				_videoReceiver.OnConnected += videoReceiver_OnConnected;
			}
			CameraIp = ip;
			CameraId = camera;
			CameraSourceType = cameraSourceType;
			Parameters = parameters;
			NextSettings = nextSettings;
		}
		private void videoReceiver_OnConnected(object sender, EventArgs e)
		{
			String msg = String.Format("{0}|{1}|START_VIDEO", CameraSourceType, CameraId);
			// The extra Parameters are sent only when no client-side frame-rate limit is set.
			if (ClientFrameRate == 0)
			{
				msg += Parameters;
			}
			_videoReceiver.SendMsg(msg);
		}
		private void videoReceiver_OnBitmap(object sender, Client.BitmapEventArgs e)
		{
			if (IsHandleCreated)
			{
				// Drops frames that arrive sooner than the interval set by the rate, and disposes
				// them since they will not be shown. For example, 5 fps gives a 200 ms interval.
				if ((ClientFrameRate > 0) && (_frameTimer.ElapsedMilliseconds < 1000.0/ClientFrameRate))
				{
					if (e.Image != null)
					{
						e.Image.Dispose();
					}
					return;
				}
				_frameTimer.Restart();
				_frameTimer.Start();
				// Frames come in on the receiver's thread, so the image is swapped on the UI
				// thread.
				BeginInvoke(new MethodInvoker(() => onFrame(e.Image)));
			}
		}
		public void Start()
		{
			if (_videoReceiver == null)
			{
				Setup(CameraIp, CameraId, CameraSourceType, Parameters, NextSettings);
			}
			_videoReceiver.Connect();
		}
		public void Stop() 
		{
			if(_videoReceiver!=null)
			{
				_videoReceiver.Disconnect();
				_videoReceiver.Dispose();
				_videoReceiver = null;
			}
		}
		public Rectangle FrameRectangle
		{
			get
			{
				Size frameSize = this.frameSize;
				if (!frameSize.IsEmpty)
				{
					Size size = ClientSize;
					// Centres the fitted frame. For example, a 440x360 frame in a 440x400 client
					// is placed at (0,20).
					return new Rectangle(new Point((size.Width - frameSize.Width) / 2, (ClientSize.Height - frameSize.Height) / 2), frameSize);
				}
				return new Rectangle();
			}
		}
		private Size frameSize
		{
			get
			{
				if (!HasFrame)
				{
					return ClientSize;
				}

				#region align scale ratio
				int width = _image.Width;
				int height = _image.Height;
				// Frames more than twice as wide as they are high are shown with their height
				// doubled.
				if (width > height * 2)
				{
					height *= 2;
				}
				#endregion

				double widthRatio = (double)ClientSize.Width / width;
				double heightRatio = (double)ClientSize.Height / height;
				// Takes the smaller ratio so the frame fits. For example, 704x288 becomes 704x576,
				// and in a 440x400 client the ratios 0.625 and 0.694 give 440x360.
				double ratio = Math.Min(widthRatio, heightRatio);
				return new Size(Convert.ToInt32(ratio * width), Convert.ToInt32(ratio * height));
			}
		}
		public Size OriginalImageSize
		{
			get
			{
				if (!HasFrame)
				{
					return this.ClientSize;
				}
				return _image.Size;
			}
		}
		public System.Collections.Generic.List<Rectangle> BackgroundRectangles
		{
			get
			{
				Rectangle frected = FrameRectangle;
				if (!frected.IsEmpty)
				{
					Size size = ClientSize;
					System.Collections.Generic.List<Rectangle> backgroundRects = new System.Collections.Generic.List<Rectangle>{
						new Rectangle(0, 0, frected.Left, frected.Bottom),
						new Rectangle(0, 0, frected.Right, frected.Top),
						new Rectangle(frected.Right, 0, size.Width - frected.Right, size.Height),
						new Rectangle(0, frected.Bottom, size.Width, size.Height - frected.Bottom)};
					// The left, top, right and bottom strips around the frame overlap at corners,
					// and any with no area is dropped. A frame that fills the width leaves only
					// the top and bottom strips.
					return backgroundRects.FindAll(rct => rct.Width > 0 && rct.Height > 0);
				}
				else
					return new System.Collections.Generic.List<Rectangle> { ClientRectangle };
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (_videoReceiver != null)
			{
				_videoReceiver.Dispose();
				_videoReceiver = null;
			}

			base.Dispose(disposing);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (HasFrame)
			{
				g.DrawImage(_image, FrameRectangle);
			}
			base.OnPaint(e);
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			var backBrush = new SolidBrush(this.BackColor);
			// Only the area outside the frame is cleared, and OnPaint then draws the image over
			// the rest.
			this.BackgroundRectangles.ForEach(rct => e.Graphics.FillRectangle(backBrush, rct));
		}
		public bool HasFrame
		{
			get { return _image != null; }
		}
		private void onFrame(Bitmap bmp)
		{
			if (HasFrame)
			{
				// Disposes the previous frame because onFrame takes ownership of the new bitmap.
				// The CurrentImage setter does not do this.
				_image.Dispose();
			}
			_image = bmp;
			Invalidate();
		}
		private void VideoControl_Resize(object sender, EventArgs e)
		{
			Invalidate();
		}
		private void VideoControl_SizeChanged(object sender, EventArgs e)
		{
			Invalidate();
		}
	}
}
