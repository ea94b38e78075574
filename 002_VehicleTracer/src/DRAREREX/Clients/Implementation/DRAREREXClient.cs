using System;
using System.Threading;

using DRAREREX.Clients.Interface;

namespace DRAREREX.Clients.Implementation
{
  /// <summary>
  /// Supply base functionality for its specializations.
  /// </summary>
  public class DRAREREXClient: IITVClient, IDisposable
  {
    /// <summary>
    /// Non-null only while KeepAliveEnabled is true. A null value means keep-alive is off.
    /// </summary>
    private Timer _timer;
    private const int HEART_BEAT_SECONDS = 5;

    private bool m_bEmpty = true;
    private string m_ID = String.Empty;
    private string m_Type = String.Empty;
    private string m_Name = string.Empty;
    /// <summary>
    /// The default period is 5 s: 5 * 10,000,000 ticks = 50,000,000 ticks.
    /// </summary>
    private TimeSpan _period = new TimeSpan(HEART_BEAT_SECONDS*TimeSpan.TicksPerSecond);

    /// <summary>
    /// Constructor, creates empty client. Use properties instead of <see cref="Create(string, string, string)"/>
    /// </summary>
    public DRAREREXClient() { }
    /// <summary>
    /// Constructor, default behaviour
    /// </summary>
    /// <param name="id">client unique identifier</param>
    /// <param name="name">client name</param> 
    public DRAREREXClient(string id, string name)
    { Create(id, name); }

    /// <summary>
    /// Constructor, default behaviour
    /// </summary>
    /// <param name="type">client type as string</param>
    /// <param name="id">client unique identifier</param>
    /// <param name="name">client name</param> 
    public DRAREREXClient(string type, string id, string name)
    { Create(type, id, name); }
    /// <summary>
    /// Checks whether object has been created properly or not.
    /// </summary>
    /// <returns>true if object hasn't been created properly</returns>
    public virtual bool IsEmpty()
    {
      return m_bEmpty;
    }

    /// <summary>
    /// Create clients values.
    /// </summary>
    /// <param name="id">Client ID</param>
    /// <param name="name">Client name</param> 
    public virtual void Create(string id, string name)
    {
      // Reset first so that a rejected call leaves the client empty. Earlier Id and Name values
      // are kept.
      m_bEmpty = true;

      if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(name))
        return;

      m_ID = id;
      m_Name = name;
      m_bEmpty = false;
    }

    /// <summary>
    /// Create clients values.
    /// </summary>
    /// <param name="type">client type as string</param>
    /// <param name="id">Client ID</param>
    /// <param name="name">Client name</param> 
    public virtual void Create(string type, string id, string name)
    {
      m_bEmpty = true;

      // A null or empty value in any argument leaves the client empty and Type unchanged.
      if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(name) || String.IsNullOrEmpty(type))
        return;

      m_Type = type;
      // Type is stored before this call, and this call alone decides whether the client is empty.
      Create(id, name);
    }

    /// <summary>
    /// Detach client from Intellect. Wrapper for <see cref="Dispose"/> method.
    /// </summary>
    public virtual void Release()
    {
      Dispose();
    }

    /// <summary>
    /// Enable/Disable KeepAlive timer.
    /// </summary>
    /// <remarks>Control timer via class member, not by class methods.</remarks>
    public bool KeepAliveEnabled
    {
        get
        {
            return null != _timer;
        }
        set
        {
            if (value)
            {
                // Enabling again keeps the running timer. Due time zero fires the first callback
                // at once, then every _period on a thread-pool thread.
                if (null == _timer)
                    _timer = new Timer(OnKeepAliveTimer, null, new TimeSpan(0), _period);
            }
            else
            {
                if (null != _timer)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }
    }

    /// <summary>
    /// Called by the keep-alive timer on a thread-pool thread, not on the UI thread.
    /// </summary>
    public virtual void OnKeepAliveTimer(object o)
    {
    }

    public void SetPeriod(int timeout)
    {
        // The period applies only when the timer is next created; a running timer keeps its old
        // period. A timeout of 10 gives 100,000,000 ticks.
        _period = new TimeSpan(timeout * TimeSpan.TicksPerSecond);
    }

    /// <summary>
    /// Detach client from Intellect.
    /// </summary>
    public virtual void Dispose()
    {
        KeepAliveEnabled = false;    //May be second call, it is ok
    }

    /// <summary>
    /// Client unique identifier.
    /// </summary>
    public string Id
    {
      get => m_ID;

      set => m_ID = value;
    }

    /// <summary>
    /// Client type.
    /// </summary>
    /// <remarks>Could be changed after the <see cref="DRAREREXClient"/> creation.</remarks>
    public string Type
    {
      get => m_Type;

      set => m_Type = value;
    }

    /// <summary>
    /// Client name.
    /// </summary>
    public string Name
    {
      get => m_Name;

      set => m_Name = value;
    }
  }
}
