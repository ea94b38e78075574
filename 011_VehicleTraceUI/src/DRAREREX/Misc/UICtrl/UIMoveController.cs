/*
 * Lets registered forms be dragged with the mouse. A form added as movable gets its mouse and
 * close events hooked. A mouse-down captures the mouse and records the press point, each
 * mouse-move shifts the form by the pointer's distance from that point, and a mouse-up releases
 * capture. At most one form is tracked as being dragged at a time, and closing a form removes it.
 * A shared instance is exposed through Handle.
 */
namespace DRAREREX.Misc.UICtrl
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  public class UIMoveController : System.IDisposable
  {
    /// <summary>
    /// Maps each registered form to whether it may be moved. It also serves as the lock for the
    /// public methods and the mouse down/up handlers.
    /// </summary>
    private Dictionary<IUIForm, bool> _forms = new Dictionary<IUIForm, bool>();
    private IUIForm                   _curMoved;
    private Point                     _savePos = new Point( 0, 0 );

    public static UIMoveController Handle { get { return _handle; } }

    public void Add(IUIForm form, bool allowedMove)
    {
      lock( _forms )
      {
        // Handlers are detached before a re-add, so a form is never subscribed twice. Removing a
        // delegate that was never added is a no-op, so re-adding a non-movable form is harmless.
        if( _forms.ContainsKey( form ) ) unboundEvent( form );
        if( allowedMove ) boundEvent( form );
        _forms[form] = allowedMove;
      }
    }

    public void Remove(IUIForm form)
    {
      lock( _forms )
      {
        if( _forms.ContainsKey( form ) )
        {
          // Capture is released before the form is dropped, so a removed form is not left holding
          // the mouse.
          if( _curMoved == form )
          {
            _curMoved.MouseCapture = false;
            _curMoved = null;
          }

          unboundEvent( form );
          _forms.Remove( form );
        }
      } 
    }

    public bool IsAllowed( IUIForm form )
    {
      // The indexer throws for an unregistered form, and that exception is caught, so unknown
      // forms report false.
      lock( _forms ) { try { return _forms[form]; } catch(System.Exception) {}}
      return false;
    }

    public void Clear()
    {
      lock( _forms )
      {
        foreach( var form in _forms.Keys )
        {
          unboundEvent( form );
        }

        _forms.Clear();
      }
    }

    private void onMouseDown( object sender, MouseEventArgs e )
    {
      IUIForm from = sender as IUIForm;
      if( from != null )
      {
        lock( _forms )
        {
          // The press point is kept in the event's coordinates and used as the anchor for every
          // later move of this drag.
          _savePos = e.Location;

          if( _curMoved != null && _curMoved != from ) _curMoved.MouseCapture = false;
          _curMoved = from;
          _curMoved.MouseCapture = true;
        }
      }
    }

    private void onMouseUp( object sender, MouseEventArgs e )
    {
      var from = sender as IUIForm;
      if( from != null )
      {
        lock( _forms )
        {
          if( _curMoved != null )
          {
            _curMoved.MouseCapture = false;
            _curMoved = null;
          }
        }
      }
    }

    private void onMouseMove( object sender, MouseEventArgs e )
    {
      var from = sender as IUIForm;
      if( from != null && _curMoved != null )
      {
        if( from == _curMoved )
        {
          // Shifts the form by the pointer's offset from the press point. For example, pressed at
          // (10,5) with the pointer now at (14,8), the form moves by (4,3).
          from.Location += (Size)( e.Location - (Size)_savePos );
        }
        else
        {
          // A move event from a different form while one is tracked ends the drag.
          _curMoved.MouseCapture = false;
          _curMoved = null;
        }
      }
    }

    private void unboundEvent(IUIForm form)
    {
      form.MouseDown -= onMouseDown;
      form.MouseUp   -= onMouseUp;
      form.MouseMove -= onMouseMove;

      form.OnClosed  -= onFormClosed;
    }

    private void boundEvent(IUIForm form)
    {
      form.MouseDown += onMouseDown;
      form.MouseUp   += onMouseUp;
      form.MouseMove += onMouseMove;

      form.OnClosed  += onFormClosed;
    }

    private void onFormClosed( object sender, System.EventArgs e )
    {
      Remove( sender as IUIForm );
    }

    #region Singleton

    public UIMoveController(){}
    /// <summary>
    /// The shared instance returned by Handle. The constructor is public, so separate instances can
    /// also be made.
    /// </summary>
    private static UIMoveController _handle = new UIMoveController();

    #endregion

    /// <summary>
    /// Detaches every registered form's handlers and empties the registry.
    /// </summary>
    public void Dispose()
    {
      Clear();
    }
  }
}
