/*
 * Shows one frame record in a dialog. Setting SignMessage puts the record's viewable object into
 * the property grid and hands the record to the vehicle viewer. The viewer outlines the plate when
 * a sign can be read from the frame. Save writes the raw frame bytes to a file the user picks, and
 * Escape closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using VehicleTracerCommon.GUI;

using DRAREREX.Misc;
using DRAREREX.LocalizationForm;
using UrmSettings;
using ArenaStruct = UrmSettings.ArenaStruct;

namespace VehiclePlateSearch.Details
{
  internal partial class ImageViewForm : Form
  {
    private ImgSignMessage _signMessage;

    public ImageViewForm()
    {
      InitializeComponent();

      UILocalizer.Get().Localize( this );
    }

    public ImgSignMessage SignMessage
    {
      get
      {
        return _signMessage;
      }
      set
      {
        _signMessage = value;
        onSelectObject();
      }
    }

    private void onSelectObject()
    {
      if( _signMessage != null )
      {
        ImgInfoPG.SelectedObject = _signMessage.ViewableObject;

        ArenaStruct.ArenaFrameSign signMessage =
            _signMessage.ImgSign;
        // When no sign can be read, the viewer's rectangle settings keep whatever values they
        // already had.
        if( signMessage != null )
        {
          vehicleViewer1.ShowRectangle = true;
          // The sign stores edges, so width and height are differences: left 100 and right 260
          // give a width of 160.
          vehicleViewer1.RectanglePlate = new Rectangle( (int) signMessage.left,
            (int) signMessage.top, signMessage.right - signMessage.left, signMessage.bottom - signMessage.top );
        }
        vehicleViewer1.Message = new TracerGuiRecordAdapter( _signMessage, null );
      }
    }

    private void btnSave_Click( object sender, EventArgs e )
    {
      try
      {
        if( saveFileDialog.ShowDialog() == DialogResult.OK )
        {
          using( Stream str = saveFileDialog.OpenFile() )
          {
            byte[] data = _signMessage.Bytes;
            str.Write( data, 0, data.Length );
          }
        }
      }
      catch( Exception ex )
      {
        MessageBox.Show( ex.Message );
      }
    }

    /// <summary>
    /// KeyPreview is set on the form, so Escape reaches this handler even when a child control has
    /// focus.
    /// </summary>
    private void ImageViewForm_KeyDown( object sender, KeyEventArgs e )
    {
      if( e.KeyCode == Keys.Escape )
      {
        Close();
      }
    }

  }
}
