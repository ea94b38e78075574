namespace VehicleTracer.GUI
{
  using System.Collections.Generic;
  using System.Linq;
  using DRAREREX.Misc.UICtrl;

  /// <summary>
  /// The secondary message windows of each tracer client, in the order they opened.
  /// </summary>
  internal class AdditionalForms
  {
    private readonly Dictionary<ITracerManager, List<IUIForm>> _forms = new Dictionary<ITracerManager, List<IUIForm>>();

    public void AddForm(ITracerManager manager, IUIForm form)
    {
      if (manager == null || form == null)
        return;
      List<IUIForm> forms;
      if (!_forms.TryGetValue(manager, out forms))
        _forms[manager] = forms = new List<IUIForm>();
      forms.Add(form);
    }

    public void RemoveForm(ITracerManager manager, IUIForm form)
    {
      List<IUIForm> forms;
      if (manager != null && _forms.TryGetValue(manager, out forms))
        forms.Remove(form);
    }

    /// <summary>
    /// Closes all but the newest window of the client.
    /// </summary>
    public void OnlyOneShouldRemain(ITracerManager manager)
    {
      List<IUIForm> forms;
      if (manager == null || !_forms.TryGetValue(manager, out forms))
        return;
      foreach (var form in forms.Take(forms.Count - 1).ToList())
        form.Close();
    }
  }
}
