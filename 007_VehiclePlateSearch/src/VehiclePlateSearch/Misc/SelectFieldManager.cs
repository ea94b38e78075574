/*
 * Keeps the sets of result fields the search works with and stores them as XML. A single shared
 * instance loads its displayed field set from psfield.xml and a contacts field set from
 * psfield.contacts.xml. Both files are looked for under the localization folder from the
 * application settings, or under the program folder when that lookup throws, and an empty set is
 * used when a file gives nothing. The static pair converts a field set to and from an XML string,
 * falling back to the shared displayed fields. Serializer errors only go to the trace, through
 * onError.
 */
using System;
using VehiclePlateSearch.Interface;
using DRAREREX.Serialization;
using DRAREREX.Misc;
using DRAREREX.Misc.Database.Implementation;
using System.IO;
using System.Windows.Forms;
using DRAREREX.AppSetting;

namespace VehiclePlateSearch.Misc
{
    class SelectFieldManager
    {

        #region Static 

        /// <summary>
        /// Built once, when the type is first used; both files are read at that point.
        /// </summary>
        public static SelectFieldManager Instance { get; } = new SelectFieldManager();

        /// <summary>
        /// сериализует набор полей
        /// </summary>
        public static string Serialize(DRAREREX.Misc.Database.Implementation.Select select)
        {
            // An empty string means no fields. It is returned for a null select, an empty field
            // set, or serializer output that is empty.
            if (select != null && select.FldCollection.Count > 0)
            {
                XmlStringSerializer<DRAREREX.Misc.Database.Implementation.Select> ss = new XmlStringSerializer<DRAREREX.Misc.Database.Implementation.Select>();
                ss.OnError += new ContainingEventHandler<Exception>(onError);
                ss.Serialize(select);

                if (!string.IsNullOrEmpty(ss.XML))
                {
                    return ss.XML;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// десериализует select
        /// </summary>
        public static DRAREREX.Misc.Database.Implementation.Select Deserialize(string select)
        {
            XmlStringSerializer<DRAREREX.Misc.Database.Implementation.Select> ss = new XmlStringSerializer<DRAREREX.Misc.Database.Implementation.Select>(select);
            ss.OnError += new ContainingEventHandler<Exception>(onError);
            var fields = ss.Deserialize();

            // When parsing gives null, the shared instance's Fields object itself is returned, not
            // a copy, so changes to the result alter the shared set.
            return fields ?? Instance.Fields;
        }

        #endregion

        #region Fields
        private DRAREREX.Misc.Database.Implementation.Select _fields = new DRAREREX.Misc.Database.Implementation.Select();
        /// <summary>
        /// Starts as an empty set, so SelectedFields falls back to Fields only after null is
        /// assigned.
        /// </summary>
        private DRAREREX.Misc.Database.Implementation.Select _fieldsSelected = new DRAREREX.Misc.Database.Implementation.Select();
        private string _pathXML;
        #endregion
        #region Constructors

        
        private SelectFieldManager()
        {
            try
            {
                // Any exception while reading the localization path switches to the program folder
                // instead.
                _pathXML = Path.Combine(IntellectSetting.Get().CurrentLocalizationPath, "psfield.xml");
            }
            catch
            {
                _pathXML = Path.Combine(Application.StartupPath, "psfield.xml");
            }
            // Loads the displayed fields; if nothing is read, an empty set is used.
            Deserialize();

            string contactsFile = string.Empty;
            try
            {
                contactsFile = Path.Combine(IntellectSetting.Get().CurrentLocalizationPath, "psfield.contacts.xml");
            }
            catch
            {
                contactsFile = Path.Combine(Application.StartupPath, "psfield.contacts.xml");
            }

            //fieldsContacts
            try
            {
                // Unlike the main file, errors here are ignored without tracing, and a null result
                // is replaced by an empty set.
                DRAREREX.Serialization.XmlFileSerializer<DRAREREX.Misc.Database.Implementation.Select> xs = new DRAREREX.Serialization.XmlFileSerializer<DRAREREX.Misc.Database.Implementation.Select>(contactsFile);
                FieldsContacts = xs.Deserialize();
            }
            catch { }

            if (FieldsContacts == null)
            {
                FieldsContacts = new DRAREREX.Misc.Database.Implementation.Select();
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// список отображаемых на юзер-интерфейсе полей алгоритма поиска
        /// </summary>
        public DRAREREX.Misc.Database.Implementation.Select Fields
        {
            get
            {
                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        /// <summary>
        /// поля Контактов
        /// </summary>
        public DRAREREX.Misc.Database.Implementation.Select FieldsContacts { get; set; }

        /// <summary>
        /// список выделенных полей типа	Field
        /// </summary>
        public DRAREREX.Misc.Database.Implementation.Select SelectedFields
        {
            get
            {
                if (_fieldsSelected == null)
                {
                    // Returns the shared instance's Fields object, not a copy.
                    return Instance.Fields;
                }
                return _fieldsSelected;
            }
            set
            {
                _fieldsSelected = value;
            }
        }	

        #endregion
        #region Methods

        /// <summary>
        /// сохранение FieldManager (при необходимости)
        /// </summary>
        public void Serialize()
        {
            // Writes only the displayed fields; the contacts and selected fields are not saved
            // here.
            XmlFileSerializer<Select> ss = new XmlFileSerializer<Select>(_pathXML);
            ss.OnError += new ContainingEventHandler<Exception>(onError);
            ss.Serialize(_fields);

        }

        public void Deserialize()
        {
            XmlFileSerializer<Select> ss = new XmlFileSerializer<Select>(_pathXML);
            ss.OnError += new ContainingEventHandler<Exception>(onError);
            // Replaces the whole field set, discarding changes that were not saved.
            _fields = ss.Deserialize();
            if (_fields == null)
            {
                _fields = new Select();
            }
        }

        /// <summary>
        /// описывает поведение при ошибке сериализации, используя трассировку
        /// </summary>
        static void onError(object sender, ContainingEventArgs<Exception> eventArgs)
        {
            // Reports only the exception message through Trace.TraceError.
            System.Diagnostics.Trace.TraceError(eventArgs.Data.Message);
        }
        #endregion
    }
}
