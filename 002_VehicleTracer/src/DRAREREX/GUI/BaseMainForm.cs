using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRAREREX.GUI;
using DRAREREX.IIDK;
using DRAREREX.Logger;
using DRAREREX.Misc;
using DRAREREX.LocalizationForm;
using DRAREREX.Clients.Implementation;
using DRAREREX.Clients.Interface;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.GUI
{
  public class BaseMainForm :Form, ILoggerEvents, IMessageFilter
  {
    private const int MAX_LOG_PARAM_SIZE = 50;
    /// <summary>
    /// With 1,048,576 here, a DebugLogSize of 10 gives MaxFileSize 10,485,760.
    /// </summary>
    private const int MAX_LOG_FILE = 1048576;
    /// <summary>
    /// The log window is emptied once it holds more than this many lines.
    /// </summary>
    private const int MAX_LOG_WND_LINES = 150;

    private readonly IntellectConnector _intellectConnector = new IntellectConnector();
    private readonly Dictionary<string, Action<Msg>> _messageHandlers = new Dictionary<string, Action<Msg>>();
    private readonly StringBuilder _outputText = new StringBuilder();
    private readonly Log4NetRollingFile _logger;
    private FormWindowState _beforeWndState;

    private IContainer components;
    private TextBox textBox1;
    private MenuStrip menuForm;
    private ToolStripMenuItem FileToolStripMenuItem;
    private ToolStripMenuItem ExitToolStripMenuItem;
    private ToolStripMenuItem AboutStripMenu;
    private StatusStrip statusStrip;
    private ToolStripMenuItem clearToolStripMenuItem;
    protected NotifyIcon notifyIcon;
    private System.Windows.Forms.Timer outputTextTimer;
    private TableLayoutPanel tableLayoutPanel1;

    protected string Id { get; set; }

    protected bool IsDebug => (IntellectConstants.DebugModeValue != "0");

    public DRAREREXClients Clients { get; protected set; }

    protected bool HasAboutButton
    {
      get
      {
        return AboutStripMenu.Visible;
      }

      set
      {
        AboutStripMenu.Visible = value;
      }
    }

    /// <summary>
    /// Constructor, initializes GUI and adds handlers for common messages received from Intellect Core. To evade
    /// the handling use <c>base.<paramref name="RegisterMessageHandlers"/>()</c> at the start of derived
    /// method, and register new handlers after that.
    /// </summary>
    public BaseMainForm()
    {
      Id = string.Empty;
      InitializeComponent();

      Logger.Logger.Instance.Advise(this);
      // File logging exists only in debug mode. If creation fails, _logger stays null and Output
      // skips it.
      if (IsDebug)
      {
        try
        {
          _logger = new Log4NetRollingFile(Application.ExecutablePath);
          _logger.MaxFileSize = IntellectConstants.DebugLogSize * MAX_LOG_FILE;
          _logger.WriteInfo();
        }
        catch (Exception)
        {
          DRAREREX.Logger.Logger.Instance.WriteLine(GuiRes.Log4NetExceptionString);
        }
      }

      // Clients must exist before RegisterMessageHandlers, because typed handlers capture this
      // instance.
      Clients = new DRAREREXClients();
      // This virtual call runs before any derived constructor body, so overrides must not rely on
      // fields set there.
      RegisterMessageHandlers();
      // Subscribed only after the handlers are registered.
      _intellectConnector.OnConnected += OnConnected;
      _intellectConnector.OnMessage += OnMessage;
      _intellectConnector.OnDisconnected += OnDisconnected;
    }

    /// <summary>
    /// Lets the form to wait for the debugger without "Minimization" problem, that prevents the debugging.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    void NotMinimizedInDebug()
    {
      WindowState = FormWindowState.Normal;
      if (!IsDebug)
      {
        _outputText.Append("WARNING: Application is debugging, but DebugMode is set to zero. Logging is disabled." + Environment.NewLine);
      }
    }

    /// <summary>
    /// Populates _outputText to a notif area icon.
    /// </summary>
    /// <param name="message">The string that will be shown at the notif area icon</param>
    public void WriteLine(string message)
    {
      //Marshaling from any thread to UI
      CSU.BeginInvoke<string>(Output, message);
    }

    private void Output(string message)
    {
      // Every message goes to the file log. The window buffer collects text only in debug mode.
      _logger?.Info(message);
      if (!IsDebug)
        return;

      // The "s" format gives a sortable stamp such as [yyyy-MM-ddTHH:mm:ss].
      _outputText.Append("[" + DateTime.Now.ToString("s") + "] " + message + Environment.NewLine);
    }

    private void outputTextTimer_Tick(object sender, EventArgs e)
    {
      // A Windows Forms timer ticks every 1000 ms on the UI thread and flushes the buffer in
      // batches.
      if (_outputText.Length == 0)
        return;

      textBox1.SuspendLayout();
      if (textBox1.Lines.Length > MAX_LOG_WND_LINES)
      {
        textBox1.Text = string.Empty;
      }
      // Checked before appending: the view auto-scrolls only if the caret was already at the end.
      bool atEnd = (textBox1.SelectionStart >= textBox1.TextLength);
      textBox1.Text += _outputText.ToString();
      _outputText.Length = 0;
      if (atEnd)
      {
        textBox1.SelectionStart = textBox1.TextLength;
        textBox1.ScrollToCaret();
      }
      textBox1.ResumeLayout(false);
    }

    private void showMainForm()
    {
      // The window is shown only in debug mode. Otherwise the form stays in the tray.
      if (!IsDebug || DesignMode)
        return;

      Show();
      Activate();
      WindowState = _beforeWndState;
    }

    private void OnMessage(object sender, DrarerexMessageEventArgs args)
    {
      Msg msg = new Msg(args.Message);
      DoProcessMessage(msg);
    }

    /// <summary>
    /// The functionality is isolated, to handle messages in __one thread__
    /// </summary>
    /// <param name="msg"></param>
    private void DoProcessMessage(Msg msg)
    {
      CSU.BeginInvoke<Msg>(DoProcessMessageMain, msg);
    }

    private void DoProcessMessageMain(Msg msg)
    {
      // This goes through WriteLine, so the log line is queued again rather than written here.
      WriteLine(" [IN] " + msg.ToString(MAX_LOG_PARAM_SIZE));

      Action<Msg> action;
      // A message with no Action, or an unregistered one, falls back to ProcessMessage.
      if (msg.Action != null && _messageHandlers.TryGetValue(msg.Action, out action))
      {
        try
        {
          action(msg);
        }
        catch (Exception e)
        {
          // A failing handler is logged and does not stop processing of later messages.
          ExceptionHelper.Trace(e);
          Logger.Logger.Instance.WriteLine(ExceptionHelper.ToString(e));
        }
      }
      else 
        ProcessMessage(msg);
    }
                   
    /// <summary>
    /// Calculates client key by composing the type and client identifier.
    /// </summary>
    /// <param name="msg">the message that contains the type and identifier information</param>
    /// <returns>client key, i.e.: type - id</returns>
    public virtual string Key(Msg msg)
    {
      // The key must match the one used for AddClient. Example: SourceType "CAM" and SourceId "3"
      // give "CAM - 3".
      return $"{msg.SourceType} - {msg.SourceId}";
    }

    private void OnDeleteClient(Msg msg)
    {
      string key = Key(msg);

      if (Clients.ContainsClient(key))
      {
        // The derived hook runs first and sees the client before RemoveClient releases it.
        OnDeleteClient(Clients.GetClient(key));
        Clients.RemoveClient(key);
      }
    }

    private void UpdateClient(Msg msg)
    {
      string key = Key(msg);

      if (!Clients.ContainsClient(key))
      {
        IITVClient client = CreateClient(msg);
        // A null client is not stored. GetClient then returns an empty client, and SetupClient
        // receives that.
        if (client != null)
          Clients.AddClient(key, client);
      }

      SetupClient(Clients.GetClient(key), msg);
    }

    private void OnActivateClient(Msg msg)
    {
      string key = Key(msg);

      if (Clients.ContainsClient(key))
        ActivateClient(Clients.GetClient(key), true);
    }

    private void OnDeactivateClient(Msg msg)
    {
      string key = Key(msg);

      if (Clients.ContainsClient(key))
        ActivateClient(Clients.GetClient(key), false);
    }

    /// <summary>
    /// Shortcut to the ProcessMessage(Msg msg) to avoid unnecessary calls to external source.
    /// </summary>
    /// <param name="msg"></param>
    protected void SimulateMessage(Msg msg)
    {
      // Simulated messages use the same queue and handlers as messages received from the
      // connector.
      DoProcessMessage(msg);
    }

    /// <summary>
    /// Makes the action with the supplyed message.
    /// </summary>
    /// <param name="message">message to register, (corresponds the message.Action from Msg).</param>
    /// <param name="handler">the handler for the corresponding message.</param>
    protected void RegisterMessage(string message, Action<Msg> handler)
    {
      // Registering the same action again replaces the earlier handler.
      _messageHandlers[message] = ParameterHelper.CheckNull(handler);
    }

    /// <summary>
    /// A handler helper class that handles Clients check for key consistency.
    /// </summary>
    /// <typeparam name="T"><see cref="IITVClient"/>. Predefined via constraint</typeparam>
    private class MessageHandler<T> where T: class, IITVClient
    {
      private readonly DRAREREXClients _clients;
      private readonly Action<T, Msg> _action;
      private readonly BaseMainForm _form;

      public MessageHandler(BaseMainForm form, DRAREREXClients clients, Action<T, Msg> action)
      {
        _form = form;
        _clients = ParameterHelper.CheckNull(clients);
        _action = ParameterHelper.CheckNull(action);
      }

      public void Action(Msg msg)
      {
        string key = _form.Key(msg);
        // For an absent key GetClient returns an empty DRAREREXClient. The cast then yields null
        // and skips the action, unless T accepts DRAREREXClient.
        T client = _clients.GetClient(key) as T;

        if (client != null)
        {
          _action(client, msg);
        }
      }
    }
    
    /// <summary>
    /// Adds handler for action of a supplied <c>Msg</c> object, supplies the client object to the handler.
    /// </summary>
    /// <typeparam name="T"><c>IITVClient</c></typeparam>
    /// <param name="message">message to register, (corresponds the message.Action from Msg).</param>
    /// <param name="handler">the handler for the corresponding message.</param>
    protected void RegisterMessage<T>(string message, Action<T, Msg> handler) where T: class, IITVClient
    {
      // The handler is bound to the Clients instance at registration. Replacing Clients later does
      // not rebind it.
      RegisterMessage(message, new MessageHandler<T>(this, Clients, handler).Action);
    }

    /// <returns>port number for <c>IIDK</c> server.</returns>
    protected virtual int CoreObjectPort
    {
      get
      {
        // Read in Load when connecting, so every derived form must override this property.
        throw new CorePortNotSuppliedException();
      }
    }
    
    /// <summary>
    /// Make base messages handling.
    /// </summary>
    protected virtual void RegisterMessageHandlers()
    {
      // Handlers registered by an override after calling base replace these for the same action.
      RegisterMessage("SETUP", UpdateClient);
      RegisterMessage("ACTIVATE", OnActivateClient);
      RegisterMessage("DEACTIVATE", OnDeactivateClient);
      RegisterMessage("DELETE", OnDeleteClient);
    }

    /// <summary>
    /// Creates client.
    /// </summary>
    protected virtual IITVClient CreateClient(Msg msg)
    {
      // Called by the SETUP handler, so any form that receives SETUP must override this method.
      throw new ClientCreationNotImplementedException();
    }

    /// <summary>
    /// Setup client's properties.
    /// </summary>
    protected virtual void SetupClient(IITVClient client, Msg msg)
    {
      throw new ClientSetupNotImplementedException();
    }

    /// <summary>
    /// Activates/deactivates client.
    /// </summary>
    protected virtual void ActivateClient(IITVClient client, bool activate)
    {
    }

    /// <summary>
    /// Called during client destruction
    /// </summary>
    protected virtual void OnDeleteClient(IITVClient client)
    {
    }

    /// <summary>
    /// Lets the handler to parse external command from <see cref="IntellectConnector"/>.
    /// </summary>
    /// <param name="msg">message <paramref name="msg"/> from different client.</param>
    protected virtual void ProcessMessage(Msg msg)
    {
      string key = Key(msg);
      if (Clients.ContainsClient(key))
        OnProcessMessage(Clients.GetClient(key), msg);
      else
        UnknownEvent(msg);
    }

    /// <summary>
    /// Lets the handler to parse external command from other clients.
    /// </summary>
    /// <param name="msg">message <c>msg</c> from client with <c>id = msg.SourceId</c> and <c>type = msg.SourceType</c>.</param>
    /// <param name="client">client that sent the message.</param>
    protected virtual void OnProcessMessage(IITVClient client, Msg msg)
    {
      UnknownEvent(msg);
    }

    /// <summary>
    /// Shows information about the form connection host. Is publicly accessible for a direct call.
    /// </summary>
    /// <param name="sender">Sender <c>object</c>. Usually a reference to <paramref name="_intellectConnector"/>.</param>
    /// <param name="e">Some <c>EventArgs</c> object, supposed to be about to permit further event handling, but wasn't used at the first release.</param>
    protected virtual void OnConnected(object sender, EventArgs e)
    {
      BeginInvoke((MethodInvoker)delegate
      {
        WriteLine(GuiRes.IntellectConnectedString);
      });
    }

    /// <summary>
    /// Shows information about the form disconnection state and release resources.
    /// </summary>
    /// <param name="sender">Sender <c>object</c>. Usually a reference to <paramref name="_intellectConnector"/>.</param>
    /// <param name="e">Some <c>EventArgs</c> object, supposed to be about to permit further event handling, but wasn't used at the first release.</param>
    protected virtual void OnDisconnected(object sender, EventArgs e)
    {
      BeginInvoke((MethodInvoker)delegate
      {
        WriteLine(GuiRes.IntellectDisconnectedString);
        // Release is queued after the log line. It also runs on FormClosing, so it can run twice.
        CSU.BeginInvoke(Release);
      });
    }

    /// <summary>
    /// Disconnects the events and releases the resources for deletion the objects created within the derived form.
    /// </summary>
    protected virtual void Release()
    {
      _intellectConnector.OnConnected -= OnConnected;
      _intellectConnector.OnMessage -= OnMessage;
      _intellectConnector.OnDisconnected -= OnDisconnected;
      Logger.Logger.Instance.Unadvise(this);
      Clients.RemoveAll();
      Clients.Dispose();
    }

    /// <summary>
    /// Sends message to other modules, not the core.
    /// </summary>
    protected void SendMsgToCore(Msg msg)
    {
      if (null != msg)
      {
        // Null messages are ignored. The log line is written only in debug mode.
        _intellectConnector.Send(msg.ToString());
        if (IsDebug)
          WriteLine(" [OUT] " + msg.ToString(MAX_LOG_PARAM_SIZE));
      }
    }

    /// <summary>
    /// Sends message upward through the core.
    /// </summary>
    protected void SendReactToCore(Msg msg)
    {
      if (null != msg)
      {
        _intellectConnector.DoReact(msg.ToString());
        if (IsDebug)
          WriteLine(" [OUT] " + msg.ToString(MAX_LOG_PARAM_SIZE));
      }
    }

    protected override void WndProc(ref Message m)
    {
      // The mask clears the low four bits of WParam. Example: 0xF063 & 0xFFF0 = 0xF060.
      if (m.Msg == 0x112 && ((int)m.WParam & 0xFFF0) == 0xF060)
      {
        // This system command is consumed: the window is hidden and keeps running, and the state
        // is saved for showMainForm.
        _beforeWndState = WindowState;
        Hide();
        return;
      }
      base.WndProc(ref m);
    }

    /// <summary>
    /// Interceptor for the closing message.
    /// </summary>
    /// <param name="m">message <c>m</c>.</param>
    /// <returns>true if the closing message was handled, false otherwise.</returns>
    public virtual bool PreFilterMessage(ref Message m)
    {
      // First we need to check if the user trying to close the application
      // If a shut down request is sent, we remove the filter from the
      // Application message filters and close the form.
      if (m.Msg == 0x0BD0)
      {
        // Returning true stops the message from being dispatched further.
        Application.RemoveMessageFilter(this);
        Close();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Is called when an unregistered messages arrives.
    /// </summary>
    /// <param name="msg">the unregistered <c>msg</c>.</param>
    protected void UnknownEvent(Msg msg)
    {
      BeginInvoke((MethodInvoker)delegate 
      {
        WriteLine(GuiRes.UnknownEventString + "   " + msg.Action);
      });
    }

    private void BaseMainForm_Load(object sender, EventArgs e)
    {
      if (DesignMode)
        return;

      // The form starts hidden in the tray, and the filter is added before the connection attempt.
      Hide();
      Application.AddMessageFilter(this);

      // Only 0 is treated as success. Any other result asks the user, and the answer No exits the
      // application.
      switch (_intellectConnector.Connect(IntellectConstants.CoreIpAddress, CoreObjectPort, Id))
      {
        case 0:
          break;

        default:
          if (MessageBox.Show(GuiRes.IntellectIsRunString, GuiRes.IntellectIsRunCaptionString, MessageBoxButtons.YesNo) == DialogResult.No)
            Application.Exit();
          showMainForm();
        break;
      }
    }

    private void BaseMainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      Release();
    }

    private void clearToolStripMenuItem_Click(object sender, EventArgs e)
    {
      textBox1.Text = string.Empty;
    }

    private void OnAboutShow(object sender, EventArgs e)
    {
      About about = new About();
      about.ShowDialog(this);
    }

    private void CloseApp(Object obj, EventArgs args)
    {
      Close();
    }

    private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      showMainForm();
    }

    private void BaseMainForm_Resize(object sender, EventArgs e)
    {
      // The last non-minimized state is remembered, so restoring from the tray returns to it.
      if (WindowState != FormWindowState.Minimized)
      {
        _beforeWndState = WindowState;
        return;
      }
      Hide();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseMainForm));
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
      this.menuForm = new System.Windows.Forms.MenuStrip();
      this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.AboutStripMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.outputTextTimer = new System.Windows.Forms.Timer(this.components);
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.menuForm.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // textBox1
      // 
      this.textBox1.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.textBox1, "textBox1");
      this.textBox1.ForeColor = System.Drawing.Color.White;
      this.textBox1.Name = "textBox1";
      this.textBox1.ReadOnly = true;
      // 
      // notifyIcon
      // 
      resources.ApplyResources(this.notifyIcon, "notifyIcon");
      this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
      // 
      // menuForm
      // 
      this.menuForm.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.menuForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.FileToolStripMenuItem,
        this.clearToolStripMenuItem,
        this.AboutStripMenu});
      resources.ApplyResources(this.menuForm, "menuForm");
      this.menuForm.Name = "menuForm";
      // 
      // FileToolStripMenuItem
      // 
      this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ExitToolStripMenuItem});
      this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
      resources.ApplyResources(this.FileToolStripMenuItem, "FileToolStripMenuItem");
      // 
      // ExitToolStripMenuItem
      // 
      this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
      resources.ApplyResources(this.ExitToolStripMenuItem, "ExitToolStripMenuItem");
      this.ExitToolStripMenuItem.Click += new System.EventHandler(this.CloseApp);
      // 
      // clearToolStripMenuItem
      // 
      this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
      resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
      this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
      // 
      // AboutStripMenu
      // 
      this.AboutStripMenu.Name = "AboutStripMenu";
      resources.ApplyResources(this.AboutStripMenu, "AboutStripMenu");
      this.AboutStripMenu.Click += new System.EventHandler(this.OnAboutShow);
      // 
      // statusStrip
      // 
      this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      resources.ApplyResources(this.statusStrip, "statusStrip");
      this.statusStrip.Name = "statusStrip";
      // 
      // outputTextTimer
      // 
      this.outputTextTimer.Enabled = true;
      this.outputTextTimer.Interval = 1000;
      this.outputTextTimer.Tick += new System.EventHandler(this.outputTextTimer_Tick);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.textBox1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.statusStrip, 0, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // BaseMainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.menuForm);
      this.DoubleBuffered = true;
      this.MainMenuStrip = this.menuForm;
      this.Name = "BaseMainForm";
      this.ShowInTaskbar = false;
      this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseMainForm_FormClosing);
      this.Load += new System.EventHandler(this.BaseMainForm_Load);
      this.Resize += new System.EventHandler(this.BaseMainForm_Resize);
      this.menuForm.ResumeLayout(false);
      this.menuForm.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
