/*
 * Process-wide singleton that relays web service changes to subscribers: CreateCall, UpdateCall
 * and DeleteCall each wrap the database Guid and its payload in a DbOperationData and pass it to
 * CSU.Call with the matching event. DbService calls them after each manager operation.
 */
using DRAREREX.Misc;
using System;

namespace Lprdb
{
    public class DbServiceEvents
    {
        private DbServiceEvents() { }

        /// <summary>
        /// Created eagerly by the static initializer; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly DbServiceEvents instance = new DbServiceEvents();

        public static DbServiceEvents Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Pairs the target database id with the payload: a DbRow for create and update, a
        /// DeleteInfo for delete.
        /// </summary>
        public class DbOperationData<T>
        {
            public Guid DbId { get; set; }
            public T Data { get; set; }
        }

        public class DeleteInfo
        {
            public string user_name { get; set; }
            public string plate { get; set; }
        }


        public event EventHandler<ContainingEventArgs<DbOperationData<DbRow>>> OnCreate;
        public void CreateCall(Guid dbId, DbRow row)
        {
            CSU.Call(this, OnCreate, new ContainingEventArgs<DbOperationData<DbRow>>(
            new DbOperationData<DbRow>() { DbId = dbId, Data = row }));
        }


        public event EventHandler<ContainingEventArgs<DbOperationData<DbRow>>> OnUpdate;
        public void UpdateCall(Guid dbId, DbRow row)
        {
            CSU.Call(this, OnUpdate, new ContainingEventArgs<DbOperationData<DbRow>>(
            new DbOperationData<DbRow>() { DbId = dbId, Data = row }));
        }

        /// <summary>
        /// Raised once per plate, so a delete request naming three plates produces three OnDelete
        /// notifications.
        /// </summary>
        public event EventHandler<ContainingEventArgs<DbOperationData<DeleteInfo>>> OnDelete;
        public void DeleteCall(Guid dbId, DeleteInfo value)
        {
            CSU.Call(this, OnDelete, new ContainingEventArgs<DbOperationData<DeleteInfo>>(
            new DbOperationData<DeleteInfo>() { DbId = dbId, Data = value }));
        }
    }
}
