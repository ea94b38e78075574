/*
 * Keeps a keyed list of GUI adapters for the tracer messages a filter lets through, and reports
 * each change through CollectionChanged. The TracerManager setter moves the delete and change
 * subscriptions to the new manager and re-attaches the current filter to it. Setting Filter
 * unsubscribes and clears the list, then subscribes the new filter to the manager, which feeds
 * back either single messages (onMessage) or a whole list (onMessageList). A change event from the
 * manager reloads everything by taking the filter off and putting it back.
 */
using System;
using System.Collections.Specialized;
using DRAREREX.Misc;
using VehicleTracer.Interfaces;
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.GUI
{
  /// <summary>Список сообщений необходим для отображения в окне User Interface событий фильтра.</summary>
  class MessagesList : DictList<string, IGuiMessage>, IDisposable, INotifyCollectionChanged
  {
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    private ITracerManager _tracerManager;
    public ITracerManager TracerManager
    {
      get
      {
        return _tracerManager;
      }

      set
      {
        if (_tracerManager != value)
        {
          // The filter is saved first because setting Filter to null below clears _filter.
          Filter<ITracerMessage> filter = Filter;
          if (_tracerManager != null)
          {
            Filter = null;
            _tracerManager.OnMessageDeleted -= onDeleteMessage;
            _tracerManager.EventManager.OnChangeEvent -= onMessageChanged;
          }
          else
            _filter = null;
          _tracerManager = value;
          if (_tracerManager != null)
          {
            _tracerManager.OnMessageDeleted += onDeleteMessage;
            _tracerManager.EventManager.OnChangeEvent += onMessageChanged;
            // Since _filter is null here, this assignment subscribes the saved filter to the new
            // manager and reloads its messages.
            Filter = filter;
          }
          
        }
      }
    }

    public void Add(TracerGuiRecordAdapter a)
    {
      // A message whose id is already present is ignored, with no events raised.
      if (!ContainsKey(a.Message.Id))
      {
        Add(a.Message.Id, a, false);
        CSU.Call(this, OnInsertedToHead);
        // The Add notification gives index 0, reporting the new item at the head of the list.
        changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, a, 0));
      }
    }

    private void changed(NotifyCollectionChangedEventArgs e)
    {
      if (CollectionChanged != null)
        CollectionChanged(this, e);
    }

    public void Delete(ITracerMessage msg)
    {
      if (msg != null)
      {
        string key = msg.Id;
        if (!String.IsNullOrEmpty(key))
        {
          // The index and item are read before Remove so the Remove notification can carry the old
          // position and object.
          int j = IndexOf(key);
          if (j!=-1)
          {
            var k = this[key];
            Remove(key);
            changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, k, j));
          }
        }
      }
    }

    private Filter<ITracerMessage> _filter;

      /// <summary>Filter - аттрибут класса необходимый для фильтрации событий, отображаемых в списке.
      /// При смене фильтра список очищается и подписывается на события нового фильтра.</summary>
    public Filter<ITracerMessage> Filter
    {
        get
        {
            return _filter;
        }

        set
        {
            if (_filter != value)
            {
                // Clearing and the Reset notification happen only when both an old filter and a
                // manager exist.
                if (_filter != null && _tracerManager != null)
                {
                    _tracerManager.UnsubscribeFilter(this);
                    _filter.OnFilterMessage -= onMessage;
                    _filter.OnFilterMessageList -= onMessageList;
                    Clear();
                    changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                _filter = value;
                if (_filter != null && _tracerManager != null)
                {
                  _filter.OnFilterMessage += onMessage;
                  _filter.OnFilterMessageList += onMessageList;
                  _tracerManager.SubscribeFilter(this, _filter); //прочтение истории и текущих соб. 
                }
            }
        }
    }


      /// <summary>Метод onMessage обработки события фильтра с ITracerMessage.
      ///Преобразуем его в TracerGuiRecordAdapter, добавляем в коллекцию</summary>
      /// <param name="sender">Filter</param>
      /// <param name="e">ITracerMessage сообщение</param>
      private void onMessage(object sender, ContainingEventArgs<ITracerMessage> e)
      {
          // Needs TracerManager non-null for its Settings.
          Add(new TracerGuiRecordAdapter(e.Data, TracerManager.Settings));
      }

      private void onMessageList(object sender, ContainingEventArgs<System.Collections.Generic.List<ITracerMessage>> e)
      {
          // The whole list is replaced: items are added without per-item events, then one Reset
          // tells listeners to reread it.
          Clear();
          System.Collections.Generic.IEnumerator<ITracerMessage> it = e.Data.GetEnumerator();
          if (it != null)
          {
              while (it.MoveNext() == true) //устанавливает перечислитель на следующий элемент коллекции
              {
                  string key = it.Current.Id; //ключ
                  TracerGuiRecordAdapter tracerGuiRecord = new TracerGuiRecordAdapter(it.Current, TracerManager.Settings);
                  Add(key, tracerGuiRecord, false);
              }
              changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
          }
      }
    
    private void onDeleteMessage(object sender, ContainingEventArgs<ITracerMessage> e)
    {
        Delete(e.Data);
    }
        private void onMessageChanged(object sender, ContainingEventArgs<ITracerMessage> e)
        {
            var f = _filter;
            // Taking the filter off and putting it back clears the list and subscribes again, so
            // the manager sends the filtered messages anew.
            Filter = null;
            Filter = f;
        }

        public event EventHandler OnInsertedToHead;

    public void Dispose()
    {
      // The filter is detached first, while the manager is still set, so it can be unsubscribed
      // from it.
      Filter = null;
      TracerManager = null;
      Clear();
    }
  }
}
