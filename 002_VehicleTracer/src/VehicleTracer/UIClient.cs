/*
 * Base client that tracks the forms it manages, each with show and hide permissions, and shows or
 * hides them together. A form is shown when ShowAllowed holds and either the client is Activated
 * or HideAllowed is false. Activate and Deactivate recompute this for every form, and a closed
 * form drops out of the list. Activated starts false.
 */
using DRAREREX.Clients.Interface;
using DRAREREX.Misc;
using DRAREREX.Misc.UICtrl;
using DRAREREX.Clients.Implementation;
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace VehicleTracer
{
	internal class UIClient : DRAREREXClient
	{
		private class FormSettings
		{
			public bool ShowAllowed = false;
			public bool HideAllowed = false;
		};
		private Form _owner = null;
		private Dictionary<IUIForm, FormSettings> _listManagedForm = new Dictionary<IUIForm, FormSettings>();
		public bool Activated { get; private set; }

		#region ctor and public methods
		public UIClient(string type, string id, string name, Form owner)
			: base(type, id, name)
		{
			_owner = owner;
		}

		public virtual void Activate()
		{
			Activated = true;
			updateVisibility();
		}

		public virtual void Deactivate()
		{
			Activated = false;
			updateVisibility();
		}

		protected void CloseAll()
		{
			/* move to interface thread */
			IUIForm[] list = new IUIForm[_listManagedForm.Keys.Count];
			// Keys are copied first because each close leads to FormRemove, which changes the
			// dictionary.
			_listManagedForm.Keys.CopyTo(list, 0);
			foreach (var it in list)
				CSU.BeginInvoke(it.Close);
		}
		#endregion // ctor and public methods

		#region Protected add/remove controls
		protected void FormAdd(IUIForm item, bool allowed_move, bool mayShow, bool mayHide)
		{
			if (item == null)
				return;
			lock (_listManagedForm)
			{
				// Removing first lets a form be added again without a second OnClosed handler; the
				// lock in FormRemove re-enters on the same thread.
				FormRemove(item);
				UIMoveController.Handle.Add(item, allowed_move);
				FormSettings settings = new FormSettings();
				settings.ShowAllowed = mayShow;
				settings.HideAllowed = mayHide;
				_listManagedForm[item] = settings;
				updateVisibility(item, settings);
				item.OnClosed += onFormClosed;
			}
		}

		protected void FormRemove(IUIForm item)
		{
			if (item != null)
			{
				lock (_listManagedForm)
				{
					UIMoveController.Handle.Remove(item);
					_listManagedForm.Remove(item);
					item.OnClosed -= onFormClosed;
				}
			}
		}

		private void onFormClosed(object sender, EventArgs e)
		{
			FormRemove(sender as IUIForm);
		}

		private void updateVisibility(IUIForm form, FormSettings settings)
		{
			ParameterHelper.CheckNull(form);
			ParameterHelper.CheckNull(settings);

			// With mayShow and mayHide both true, the form is shown only while activated; with
			// mayHide false it is shown regardless; with mayShow false it is always hidden.
			if (settings.ShowAllowed && (Activated || !settings.HideAllowed))
				form.Show(_owner);
			else
				form.Hide();
		}
		private void updateVisibility()
		{
			lock (_listManagedForm)
			{
				foreach (var item in _listManagedForm)
					updateVisibility(item.Key, item.Value);
			}
		}
		#endregion
	}
}
