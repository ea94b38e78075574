/*
 * Keeps one shared set of field selections, read from XML files in the current localization folder
 * or, failing that, the application startup folder. Construction loads the main selection and a
 * separate contacts selection, and each falls back to an empty selection when nothing can be read.
 * Serialize writes the main selection back to its file. The static helpers turn a selection into
 * an XML string and back, and serializer errors are written to the trace log.
 */
using DRAREREX.AppSetting;
using DRAREREX.Misc.Database;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Serialization;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace VehiclePlateSearch.Misc
{
  class SelectFieldManager
  {
    private string _pathXML;

    Select _fields = new Select();
    public Select Fields
    {
      get { return _fields; }
      set { _fields = value; }
    }
    Select _fieldsSelected = null;

    public Select FieldsContacts
    {
      get;
      set;
    }

    public Select SelectedFields
    {
      // Until a selection is assigned, this returns the shared instance's Fields; assigning null
      // brings that fallback back.
      get { return _fieldsSelected == null ? Instance.Fields : _fieldsSelected; }
      set { _fieldsSelected = value; }
    }

    private SelectFieldManager()
    {
      // If the localization setting can't be read, the startup folder is used instead.
      try
      {
        _pathXML = Path.Combine(DRAREREX.AppSetting.IntellectSetting.Get().CurrentLocalizationPath, "psfield.xml");
      }
      catch
      {

        _pathXML = Path.Combine(Application.StartupPath, "psfield.xml");
      }
      Deserialize();
      var path = string.Empty;
      try
      {
        path = Path.Combine(DRAREREX.AppSetting.IntellectSetting.Get().CurrentLocalizationPath, "psfield.contacts.xml");
      }
      catch
      {

        path = Path.Combine(Application.StartupPath, "psfield.contacts.xml");
      }

      // Any error reading the contacts file is ignored, and a null result becomes an empty
      // selection.
      try
      {
        var ser = new XmlFileSerializer<Select>(path);
        FieldsContacts = ser.Deserialize();
      }
      catch { }
      if (FieldsContacts == null)
      {
        FieldsContacts = new Select();
      }
    }

    public void Serialize()
    {
      var ser = new XmlFileSerializer<Select>(_pathXML);
      ser.OnError += onError;
      ser.Serialize(_fields);
    }

    public void Deserialize()
    {
      var ser = new XmlFileSerializer<Select>(_pathXML);
      ser.OnError += onError;
      _fields = ser.Deserialize();
      if (_fields == null)
      {
        _fields = new Select();
      }
    }

    /// <summary>
    /// Returns an empty string for a null selection, a selection with no fields, or serialization
    /// that produced no XML.
    /// </summary>
    public static string Serialize(Select select)
    {
      if (select != null && select.FldCollection.Count > 0)
      {
        var ser = new XmlStringSerializer<Select>();
        ser.OnError += onError;
        ser.Serialize(select);
        if (!string.IsNullOrEmpty(ser.XML))
        {
          return ser.XML;
        }
      }
      return string.Empty;
    }

    public static Select Deserialize(string select)
    {
      var ser = new XmlStringSerializer<Select>(select);
      ser.OnError += onError;
      var result = ser.Deserialize();
      // Unreadable input yields the shared instance's main selection, not a new empty one.
      if (result == null)
      {
        return Instance.Fields;
      }
      return result;
    }

    static void onError(object sender, DRAREREX.Misc.ContainingEventArgs<System.Exception> e)
    {
      Trace.TraceError(e.Data.Message);
    }

    public static SelectFieldManager Instance
    {
      get;
    } = new SelectFieldManager();
  }
}
