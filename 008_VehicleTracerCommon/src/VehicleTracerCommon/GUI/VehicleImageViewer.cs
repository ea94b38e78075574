/*
 * Shows a tracer record as a header, up to two vehicle images inside gradient panels, a
 * description line and a plate crop. A record arrives through Message, either set directly or
 * raised by a subscribed message source, and updateMsg then refreshes the images, the description
 * and the gradient. updateMsg also reports a suggested size through OnChangeSize. When blending is
 * on, an alarmed record fades the panels' gradient alpha in, holds it for the wait timer, then
 * fades it out. Label fonts are shrunk until the text fits, and double-clicks on child controls
 * are raised again as the viewer's own.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VehicleTracerCommon.GUI
{
  public class VehicleImageViewer : UserControl
  {
    public delegate void OnChangeSizeEvent(int width, int height);
    private enum LayoutPanelIndex { Header = 0, Picture = 1, Description = 2 }
    public OnChangeSizeEvent OnChangeSize;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel layoutPanel;
    private GradientPanel picturePanel;
    private GradientPanel picturePanelSecondary;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.PictureBox pictureBoxSecondary;
    private System.Windows.Forms.Label lblHeader;
    private System.Windows.Forms.Timer alarmTimer;
    private System.Windows.Forms.Timer waitTimer;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.PictureBox platePlace;
    bool _bSpeedInDescription = false;
    bool _showRectangle = false;
    System.Drawing.Rectangle _rect;
    bool _bAlfaBlendAlarm = false;
    [Browsable(true)]
    public bool ShowRectangle
    {
      get { return _showRectangle; }
      set { _showRectangle = value; }
    }
    public System.Drawing.Rectangle RectanglePlate
    {
      get { return _rect; }
      set { _rect = value; }
    }
    [Browsable(true)]
    public bool SpeedInDescription
    {
      get { return _bSpeedInDescription; }
      set { _bSpeedInDescription = value; }
    }
    [Browsable(true)]
    public bool AlfaBlendAlarm
    {
      get { return _bAlfaBlendAlarm; }
      set { _bAlfaBlendAlarm = value; }
    }
    TracerGuiRecordAdapter _msg;
    IGuiMessageSource _messageSource;
    /// <summary>
    /// updateGradient applies this gradient and alpha to both picture panels.
    /// </summary>
    Gradient _gradient = TracerGuiRecordAdapter.GRADIENT_ALARM;
    /// <summary>
    /// Step sizes per alarmTimer tick. Rising by 7 from 0 reaches 255 in 37 ticks, while falling by
    /// 1 takes 255 ticks.
    /// </summary>
    const Int32 ALPHA_INC_IN = 7;
    const Int32 ALPHA_INC_OUT = 1;
    const Int32 ALPHA_MIN = 0x00;
    const Int32 ALPHA_MAX = 0xff;
    Int32 _alpha;
    /// <summary>
    /// True while fading in; alarmTimer_Tick flips it at each end of the range.
    /// </summary>
    Boolean _alpha_direction = false;
    [Browsable(true)]
    public String HeaderText
    {
      get { return lblHeader.Text; }
      set
      {
        lblHeader.Text = value;
        SetLabelFont(lblHeader, value);
      }
    }
    [Browsable(true)]
    public String Description
    {
      get { return lblDescription.Text; }
      set { DRAREREX.Misc.CSU.BeginInvoke(lblDescription, setDescription, value); }
    }
    public IGuiMessageSource MessageSource
    {
      get
      {
        return _messageSource;
      }
      // The previous source is unsubscribed and disposed. Assigning the source that is already set
      // does nothing.
      set
      {
        if (_messageSource != value)
        {
          if (_messageSource != null)
          {
            _messageSource.OnMessage -= new DRAREREX.Misc.ContainingEventHandler<TracerGuiRecordAdapter>(onMessage);
            _messageSource.Dispose();
          }

          _messageSource = value;

          if (_messageSource != null)
          {
            _messageSource.OnMessage += new DRAREREX.Misc.ContainingEventHandler<TracerGuiRecordAdapter>(onMessage);
          }
        }
      }
    }

    public TracerGuiRecordAdapter Message
    {
      get
      {
        return _msg;
      }
      // Stores the record and hands updateMsg to CSU.BeginInvoke instead of calling it directly.
      set
      {
        _msg = value;
        DRAREREX.Misc.CSU.BeginInvoke(updateMsg);
      }
    }

    public VehicleImageViewer()
    {
      InitializeComponent();

      DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);

      // Double-buffered painting in WM_PAINT avoids flicker while the gradient is repainted on
      // each timer tick.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      UpdateStyles();

      // Paints both panels with the starting alarm gradient at alpha 0.
      updateGradient();

      // Hooks DoubleClick on every descendant control, so a double-click anywhere inside is raised
      // as this control's DoubleClick.
      SubscribeDoubleClick(this, true);
    }
    /// <summary>
    /// Walks the control tree depth-first. The root is skipped, because hooking it would make
    /// _doubleClick raise its own event again without end.
    /// </summary>
    private void SubscribeDoubleClick(Control ctrl, bool bAttach)
    {
      foreach (Control comp in ctrl.Controls)
      {
        SubscribeDoubleClick(comp, bAttach);
      }
      if (ctrl == this) return;
      if (bAttach) ctrl.DoubleClick += _doubleClick;
      else ctrl.DoubleClick -= _doubleClick;
    }

    void onMessage(object sender, DRAREREX.Misc.ContainingEventArgs<TracerGuiRecordAdapter> e)
    {
      Message = e.Data;
    }

    protected override void Dispose(bool disposing)
    {
      // Unhooks the child handlers before the base class disposes the children.
      SubscribeDoubleClick(this, false);
      if (disposing && (components != null))
      {
        // Setting the source to null unsubscribes the current source and disposes it.
        MessageSource = null;
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    void updateMsg()
    {
      Gradient gradient;
      bool startTimer = false;

      if (_msg != null)
      {
        // Only an alarmed record starts a fade. A non-alarmed record leaves a fade that is already
        // running alone.
        startTimer = _msg.IsAlarmed;

        gradient = _msg.AlarmGradient;
        Description = SpeedInDescription ? _msg.PlateAndSpeed : _msg.Message.Plate;
        fillPictureBox(pictureBox, _msg.Image != null ? _msg.Image.Image : null);
        fillPictureBox(pictureBoxSecondary, _msg.SecondaryImage != null ? _msg.SecondaryImage.Image : null);
        if (this.OnChangeSize != null)
        {
          // Each image that is present adds a panel width plus 9 to the width. The height is a
          // picture panel's height plus the first description-row control's height. For example,
          // two images in 300-wide panels, with rows 200 and 40 high, report 618 by 240.
          int w = 0;
          if (_msg.Image != null && _msg.Image.Image != null)
          {
            w += (tableLayoutPanel2.Controls[0].Width + 9);
          }
          if (_msg.SecondaryImage != null && _msg.SecondaryImage.Image != null)
          {
            w += (tableLayoutPanel2.Controls[1].Width + 9);
          }
          int h = tableLayoutPanel2.Controls[0].Height + tableLayoutPanel1.Controls[0].Height;
          this.OnChangeSize(w, h);
        }
        if (_msg.PlatePlace != null)
        {
          platePlace.Image = _msg.PlatePlace.Image;
        }
        else
        {
          platePlace.Image = null;
        }
      }
      else
      {
        // Without a record, the images and description are cleared and the no-alarm gradient is
        // requested, with no fade started.
        gradient = TracerGuiRecordAdapter.GRADIENT_NOALARM;
        pictureBox.Image = null;
        pictureBoxSecondary.Image = null;
        platePlace.Image = null;
        Description = String.Empty;
      }

      StartBlend(gradient, startTimer);
    }

    /// <summary>
    /// With ShowRectangle on and a non-empty plate rectangle, a 2-pixel red frame is drawn on a
    /// copy, so the record's own image stays unmarked. Otherwise the image, even null, is shown as
    /// it is.
    /// </summary>
    void fillPictureBox(PictureBox pictureBox, System.Drawing.Image bitmap)
    {
      if (this.ShowRectangle)
      {
        if ((!this.RectanglePlate.IsEmpty) && (bitmap != null))
        {
          bitmap = new System.Drawing.Bitmap(bitmap);
          using (var gr = System.Drawing.Graphics.FromImage(bitmap))
          {
            using (var pen = new System.Drawing.Pen(System.Drawing.Color.Red, 2))
            {
              gr.DrawRectangle(pen, RectanglePlate);
            }
          }          
        }
      }
      pictureBox.Image = bitmap;
    }

    /// <summary>
    /// Finds the largest pixel font size at which the label's current text, wrapped to its width,
    /// fits within the label. Sizes are tried from the label height down by one each time. Empty
    /// text, or text that fits at no size, leaves the font unchanged.
    /// </summary>
    void SetLabelFont(Label lbl, String text)
    {
      if (String.IsNullOrEmpty(text)) return;
      using (var g = lbl.CreateGraphics())
      {
        for (int fontSize = lbl.Height; fontSize > 0; fontSize--)
        {
          var fnt = new System.Drawing.Font(lbl.Font.Name, fontSize, System.Drawing.GraphicsUnit.Pixel);
          System.Drawing.SizeF size = g.MeasureString(lbl.Text, fnt, lbl.ClientSize.Width);
          if ((size.Height <= lbl.Height) && (size.Width <= lbl.Width))
          {
            lbl.Font = fnt;
            return;
          }
        }
      }
    }

    /// <summary>
    /// A size change refits both the description and the header fonts.
    /// </summary>
    void lblDescription_SizeChanged(object sender, EventArgs e)
    {
      SetLabelFont(lblDescription, lblDescription.Text);
      SetLabelFont(lblHeader, lblHeader.Text);
    }

    void setDescription(string descr)
    {
      lblDescription.Text = descr;
      // Right-to-left text switches the label's reading order; other text inherits the parent's.
      lblDescription.RightToLeft = TracerMessageHelper.IsRightToLeft(descr) ? RightToLeft.Yes : RightToLeft.Inherit;
      SetLabelFont(lblDescription, descr);
    }

    void updateGradient()
    {
      picturePanel.SetGradient(_gradient, _alpha);
      picturePanelSecondary.SetGradient(_gradient, _alpha);
    }

    /// <summary>
    /// Without blending, the requested gradient is applied at full alpha at once. With blending,
    /// only an alarmed record restarts the fade in, from the current alpha.
    /// </summary>
    void StartBlend(Gradient gradient, bool startTimer)
    {
      if (!_bAlfaBlendAlarm)
      {
        _alpha = ALPHA_MAX;
        _gradient = gradient;
        updateGradient();
        return;
      }
      if (startTimer)
      {
        _alpha_direction = true;
        alarmTimer.Enabled = true;
      }
    }

    /// <summary>
    /// Each 10 ms tick moves alpha up by 7 or down by 1 and clamps it to the range. Reaching 255
    /// stops this timer and starts the 3-second wait timer. Reaching 0 ends the fade and resets the
    /// direction to up.
    /// </summary>
    private void alarmTimer_Tick(object sender, EventArgs e)
    {
      const Boolean UP = true;
      const Boolean DOWN = false;
      switch (_alpha_direction)
      {
        case UP:
          _alpha += ALPHA_INC_IN;
          break;

        case DOWN:
          _alpha -= ALPHA_INC_OUT;
          break;
      }

      if (_alpha <= ALPHA_MIN)
      {
        _alpha_direction = UP;
        _alpha = ALPHA_MIN;
        alarmTimer.Enabled = false;
      }
      if (_alpha >= ALPHA_MAX)
      {
        _alpha = ALPHA_MAX;
        _alpha_direction = DOWN;
        alarmTimer.Enabled = false;
        waitTimer.Enabled = true;
      }

      updateGradient();
    }
    private void _doubleClick(object sender, EventArgs e)
    {
      this.OnDoubleClick(new EventArgs());
    }
    /// <summary>
    /// After the hold, restarts alarmTimer with the direction already set to fade out.
    /// </summary>
    private void waitTimer_Tick(object sender, EventArgs e)
    {
      waitTimer.Enabled = false;
      alarmTimer.Enabled = true;
    }

    /// <summary>
    /// Opens the image in a modal VehicleImageExternal window. The three double-click handlers
    /// differ only in the image and the label they pass.
    /// </summary>
    private void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      VehicleImageExternal ClientAreaViewer = 
        new VehicleImageExternal(this.pictureBox.Image, "first");
      ClientAreaViewer.ShowDialog();
    }

    private void pictureBoxSecondary_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      VehicleImageExternal ClientAreaViewer = new VehicleImageExternal(this.pictureBoxSecondary.Image, "second");
      ClientAreaViewer.ShowDialog();
    }

    private void platePlace_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      VehicleImageExternal ClientAreaViewer = new VehicleImageExternal(this.platePlace.Image, "plate");
      ClientAreaViewer.ShowDialog();
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleImageViewer));
      this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.picturePanel = new GradientPanel();
      this.picturePanelSecondary = new GradientPanel();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.pictureBoxSecondary = new System.Windows.Forms.PictureBox();
      this.lblHeader = new System.Windows.Forms.Label();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.platePlace = new System.Windows.Forms.PictureBox();
      this.lblDescription = new System.Windows.Forms.Label();
      this.alarmTimer = new System.Windows.Forms.Timer(this.components);
      this.waitTimer = new System.Windows.Forms.Timer(this.components);
      this.layoutPanel.SuspendLayout();
      this.picturePanel.SuspendLayout();
      this.picturePanelSecondary.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecondary)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.platePlace)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutPanel
      // 
      resources.ApplyResources(this.layoutPanel, "layoutPanel");
      this.layoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
      this.layoutPanel.Controls.Add(this.lblHeader, 0, 0);
      this.layoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 2);
      this.layoutPanel.Name = "layoutPanel";
      // 
      // picturePanel
      // 
      resources.ApplyResources(this.picturePanel, "picturePanel");
      this.picturePanel.Controls.Add(this.pictureBox);
      this.picturePanel.Name = "picturePanel";
      // 
      // picturePanelSecondary
      // 
      resources.ApplyResources(this.picturePanelSecondary, "picturePanelSecondary");
      this.picturePanelSecondary.Controls.Add(this.pictureBoxSecondary);
      this.picturePanelSecondary.Name = "picturePanelSecondary";
      // 
      // pictureBox
      // 
      resources.ApplyResources(this.pictureBox, "pictureBoxSecondary");
      this.pictureBox.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      this.pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDoubleClick);
      // 
      // pictureBoxSecondary
      // 
      resources.ApplyResources(this.pictureBoxSecondary, "pictureBox");
      this.pictureBoxSecondary.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxSecondary.Name = "pictureBoxSecondary";
      this.pictureBoxSecondary.TabStop = false;
      this.pictureBoxSecondary.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSecondary_MouseDoubleClick);
      // 
      // lblHeader
      // 
      resources.ApplyResources(this.lblHeader, "lblHeader");
      this.lblHeader.Name = "lblHeader";
      this.lblHeader.UseCompatibleTextRendering = true;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.platePlace, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.lblDescription, 1, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // tableLayoutPanel2
      // 
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add(this.picturePanelSecondary, 2, 0);
      this.tableLayoutPanel2.Controls.Add(this.picturePanel, 1, 0);
      this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      // 
      // platePlace
      // 
      this.platePlace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.platePlace, "platePlace");
      this.platePlace.Name = "platePlace";
      this.platePlace.TabStop = false;
      this.platePlace.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.platePlace_MouseDoubleClick);
      // 
      // lblDescription
      // 
      resources.ApplyResources(this.lblDescription, "lblDescription");
      this.lblDescription.BackColor = System.Drawing.Color.White;
      this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.UseCompatibleTextRendering = true;
      this.lblDescription.SizeChanged += new System.EventHandler(this.lblDescription_SizeChanged);
      // 
      // alarmTimer
      // 
      this.alarmTimer.Interval = 10;
      this.alarmTimer.Tick += new System.EventHandler(this.alarmTimer_Tick);
      // 
      // waitTimer
      // 
      this.waitTimer.Interval = 3000;
      this.waitTimer.Tick += new System.EventHandler(this.waitTimer_Tick);
      // 
      // VehicleImageViewer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.layoutPanel);
      this.Name = "VehicleImageViewer";
      this.layoutPanel.ResumeLayout(false);
      this.picturePanel.ResumeLayout(false);
      this.picturePanelSecondary.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecondary)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.platePlace)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
