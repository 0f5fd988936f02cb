using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using PelreTec;
using PelreTec.Structure;

namespace ElnoTra.Repositories
{
    internal class GenericDataRepository<T> : IGenericDataRepository<T>, IGenericDataRepository where T : OmEntityWithStringId
    {
        private readonly OmConnectionBase _connection;
        #region Constructor

        public GenericDataRepository(OmConnectionBase connection)
        {
            _connection = connection;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Update or Insert a series of items
        /// Set TimeStamp for each item
        /// </summary>
        /// <param name="doNotChangeUpdateTime">If true, do not change the LastUpdated property of the item</param>
        /// <param name="pItems">Array of items to update or insert </param>
        private void UpdateInternal(bool doNotChangeUpdateTime, params T[] pItems)
        {
            OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString);
            try
            {
                // The CE database has a size limitation of about 250MB.
                // During importing large amounts of data, it will run out of diskspace even if the actual data is < 20MB.
                // Commiting the data in smaller chunks solves this problem.
                int maxBatchSize = context.IsCeDb ? 100 : int.MaxValue;
                // Reversed so the loop can walk from the end and call RemoveAt(i) cheaply; walking
                // backwards then processes items in their original order. Example: [a,b,c] becomes
                // [c,b,a], and i=2 picks a first.
                List<T> items = pItems.Reverse().ToList();
                // Keyed by id, so an entity tracked in several iterations is listed once. This
                // dictionary is never cleared, so after each batch the entities of earlier batches
                // are reset again as well.
                Dictionary<string, OmEntityWithStringId> updatedEntities = new Dictionary<string, OmEntityWithStringId>();

                while (items.Count > 0)
                {
                    // Auto-detection is switched off only when the update time is kept. On a
                    // recreated context it is off again before any item is attached.
                    if (doNotChangeUpdateTime)
                    {
                        // When we turn off AutoDetectChangesEnabled, 
                        // we need to call DetectChanges manually.
                        context.Configuration.AutoDetectChangesEnabled = false;
                    }

                    DbSet<T> currentSet = context.Set<T>();

                    // Each pass takes at most maxBatchSize items (100 on CE, otherwise all of
                    // them) and removes each one as it goes, so items.Count shrinks by at least
                    // one per pass and the outer while loop always ends. Example: 250 items on CE
                    // are saved as batches of 100, 100 and 50.
                    for (int i = items.Count - 1, count = 0; i >= 0 && count < maxBatchSize; i--, count++)
                    {
                        T pItem = items[i];

                        // in case that item is deleted or inserted, handle it like that
                        if (pItem.EntityState == OmEntityWithStringId.EntityStates.Added)
                        {
                            // Insert row if the row is fresh                
                            currentSet.Add(pItem);
                        }
                        else
                        {
                            // In any other cases update it
                            currentSet.Attach(pItem);
                            // The entity's own EntityState (Modified, Deleted, Unchanged) is
                            // copied onto the change tracker, so a soft delete from Remove is
                            // saved as an update and a hard delete as a delete.
                            context.Entry(pItem).State = (EntityState)pItem.EntityState;
                        }

                        // Inserted items are added before this stamp is set, so the timestamp is
                        // written together with the rest of the row when the batch is saved.
                        if (!doNotChangeUpdateTime)
                        {
                            // set LastOfflineChange to now
                            // this timestamp is used for filtering the entities, that need to be transmitted to the master.
                            pItem.LastOfflineChangeTime = DateTime.Now;
                        }

                        // Override our object context's .ObjectStateManager with whatever the data context thought the changes amounted to.
                        // To *do* this, we first need to call DetectChanges() so that the data context does update the state manager.  
                        // But the magic doesn't stop there. override your original change(s) by looping through those tracked dictionary entries and copying EntityState to the Object state.
                        foreach (DbEntityEntry<OmEntityWithStringId> contextTrackedEntity in context.ChangeTracker.Entries<OmEntityWithStringId>())
                        {
                            // Every tracked entry is reset from its own EntityState on each
                            // iteration, not only the item just attached, so whatever state change
                            // tracking has worked out is replaced by the state the caller set.
                            contextTrackedEntity.State = (EntityState)contextTrackedEntity.Entity.EntityState;
                            // save entity for later use, ie to update it's state if no error occurs
                            updatedEntities[contextTrackedEntity.Entity.IdAsString] = contextTrackedEntity.Entity;
                        }

                        // remove item becaue of processed
                        items.RemoveAt(i);
                    }

                    try
                    {
                        context.SaveChanges();
                    }
                    catch (DbEntityValidationException dbValidationEx)
                    {
                        // Validation errors are flattened into one message of the form
                        // "Property=Message" joined by commas. Other exceptions from SaveChanges
                        // pass through unchanged, and in that case no entity is reset to
                        // Unchanged.
                        throw new Exception("Error while updating the database for items of type " + typeof(T).Name + ": " +
                            String.Join(", ", dbValidationEx.EntityValidationErrors.Select(e => String.Join(", ", e.ValidationErrors.Select(v => v.PropertyName + "=" + v.ErrorMessage)))));
                    }

                    // after save change entity state to default in order to support many consecutive RemoveItem Calls 
                    // and the update state will be now the default one                        
                    foreach (OmEntityWithStringId item in updatedEntities.Values)
                    {
                        // Entities go back to Unchanged only after their batch has been saved. A
                        // later call with the same instances then does not insert or delete them a
                        // second time.
                        item.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
                    }

                    if (items.Count > 0)
                    {
                        // recreate a new context for the nex part of entities
                        // Otherwise saving 10000 datarecords can take 
                        // a very long time or cause an SqlCeException 
                        // "Out of Transaction space" because of the number of actions tracked within a single transaction                    
                        context.Dispose();
                        // Set to null so the finally block has nothing to dispose if GetNewContext
                        // throws.
                        context = null;
                        context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Disposes whichever context is current, including one recreated for the last
                // batch.
                context?.Dispose();
            }
        }
        #endregion

        #region Read/Insert/Update methods

        /// <summary>
        /// Add range of new items
        /// </summary>
        /// <param name="items"></param>
        public void Add(params T[] items)
        {
            Add(false, items);
        }

        /// <summary>
        /// Add range of new items and specify if LastUpdated should be updated
        /// </summary>
        /// <param name="items"></param>
        /// <param name="doNotChangeUpdateTime"></param>
        public void Add(bool doNotChangeUpdateTime, params T[] items)
        {
            UpdateInternal(doNotChangeUpdateTime, items);
        }

        /// <summary>
        /// Check if an entity with the given Id exists
        /// </summary>
        /// <param name="id"></param>
        /// <returns>True, if entity exists.</returns>
        public bool Exists(string id)
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                // Soft-deleted rows count as absent here. ExistsWithDeleted below also sees them.
                return context.Set<T>().AsNoTracking().Any(i => i.IdAsString == id && i.DeletedInOfflineMode == false);
            }
        }

        /// <summary>
        /// Check if an entity with the given Id exists
        /// </summary>
        /// <param name="id"></param>
        /// <returns>True, if entity exists.</returns>
        public bool ExistsWithDeleted(string id)
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                return context.Set<T>().AsNoTracking().Any(i => i.IdAsString == id);
            }
        }

        /// <summary>
        /// Get the complete list of entities
        /// </summary>
        /// <returns>Returns the list of entities not deleted in offline mode</returns>
        public List<T> GetAll()
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                entities = context.Set<T>().AsNoTracking().Where(i => i.DeletedInOfflineMode == false).ToList();
            }

            foreach (T entity in entities)
            {
                // Rows read without tracking have their EntityState reset to Unchanged, so passing
                // them straight back to Update attaches them as existing rows rather than
                // inserting them.
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Get the ids of all entities
        /// </summary>
        /// <returns>Returns the set of ids of entities not deleted in offline mode</returns>
        public HashSet<string> GetAllIds()
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                return new HashSet<string>(context.Set<T>().AsNoTracking().Where(i => i.DeletedInOfflineMode == false).Select(i => i.IdAsString));
            }
        }

        /// <summary>
        /// Get the list of all entities deleted in offline mode
        /// </summary>
        /// <returns>Returns an list of entity T list - Property = the actual list</returns>
        public List<T> GetAllDeleted()
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                entities = context.Set<T>().AsNoTracking().Where(i => i.DeletedInOfflineMode == true).ToList();
            }

            foreach (T entity in entities)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Get the list of all entities deleted in offline mode
        /// </summary>
        /// <returns>Returns an list of entity T list - Property = the actual list</returns>
        public List<T> GetAllDeleted(Expression<Func<T, bool>> where)
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                entities = context.Set<T>().AsNoTracking().Where(i => i.DeletedInOfflineMode == true).Where(where).ToList();
            }

            foreach (T entity in entities)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Counts the number of entity records.
        /// </summary>
        /// <returns>Returns an int - Property = the actual count</returns>
        public int GetCount()
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                // Only rows not soft-deleted are counted.
                return context.Set<T>().AsNoTracking().Count(i => i.DeletedInOfflineMode == false);
            }
        }

        /// <summary>
        /// Counts the number of entity records contained a where clause
        /// </summary>
        /// <returns>Returns an int - Property = the actual count</returns>
        public int GetCount(Expression<Func<T, bool>> where)
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                // The caller's predicate is combined with the soft-delete filter, so deleted rows
                // are never counted.
                return context.Set<T>().AsNoTracking().Where(where).Count(i => i.DeletedInOfflineMode == false);
            }
        }

        /// <summary>
        /// Gets a list of Entities with order and navigation properties and returns the amount specified by skip and take.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="order"></param>
        /// <param name="orderDesc"></param>
        /// <param name="navigationProperties"></param>
        /// <returns>Returns an IList of Entities as per 'where' case, empty list if none found.</returns>
        public virtual IList<T> GetPagedList(Expression<Func<T, bool>> where, int skip, int take, string order, bool orderDesc, params Expression<Func<T, object>>[] navigationProperties)
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                IQueryable<T> query = context.Set<T>();

                // Apply eager loading
                query = navigationProperties.Aggregate(query, (current, navigationProperty) => current.Include(navigationProperty));

                ParameterExpression[] typeParams = new ParameterExpression[] { Expression.Parameter(typeof(T), "") };
                // order must be the exact public property name. If it is not found, pi is null and
                // the next line fails.
                System.Reflection.PropertyInfo pi = typeof(T).GetProperty(order);
                // Builds OrderBy(x => x.order) or OrderByDescending at runtime, typed with the
                // property's own type, so value-type keys need no boxing. The ordering comes
                // before Skip, as paging requires.
                query = (IOrderedQueryable<T>)query.Provider.CreateQuery(Expression.Call(typeof(Queryable), (orderDesc ? "OrderByDescending" : "OrderBy"), new Type[] { typeof(T), pi.PropertyType }, new Expression[] { query.Expression, Expression.Lambda(Expression.Property(typeParams[0], pi), typeParams) }));
                
                // Like the other readers, this filters soft-deleted rows, and EntityState is reset
                // on the results below.
                entities = query.AsNoTracking().Where(i => i.DeletedInOfflineMode == false).Where(where).Skip(skip).Take(take).ToList();
            }

            foreach (T entity in entities)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Gets Entity requested as per the 'where' clause.
        /// </summary>
        /// <param name="where">'where' case to apply on Entity list</param>
        /// <param name="navigationProperties">Navigation properties of Entity</param>
        /// <returns>Returns list of Entities as per 'where' case, empty list if none found.</returns>
        public List<T> GetList(Expression<Func<T, bool>> where,
            params Expression<Func<T, object>>[] navigationProperties)
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                IQueryable<T> dbQuery = context.Set<T>();
                //Apply eager loading
                dbQuery = navigationProperties.Aggregate(dbQuery, (current, navigationProperty) => current.Include(navigationProperty));

                entities = dbQuery.AsNoTracking().Where(i => i.DeletedInOfflineMode == false).Where(where).ToList();
            }

            foreach (T entity in entities)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Gets Entity requested as per the 'where' clause.
        /// </summary>
        /// <param name="where">'where' case to apply on Entity list</param>
        /// <param name="navigationProperties">Navigation properties of Entity</param>
        /// <returns>Returns list of Entities as per 'where' case, empty list if none found.</returns>
        public List<T> GetListWithDeleted(Expression<Func<T, bool>> where,
            params Expression<Func<T, object>>[] navigationProperties)
        {
            List<T> entities;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                IQueryable<T> dbQuery = context.Set<T>();
                //Apply eager loading
                dbQuery = navigationProperties.Aggregate(dbQuery, (current, navigationProperty) => current.Include(navigationProperty));

                entities = dbQuery.AsNoTracking().Where(where).ToList();
            }

            foreach (T entity in entities)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }

            return entities;
        }

        /// <summary>
        /// Get the newest timestamp of the items
        /// </summary>
        /// <returns></returns>
        public DateTime? GetNewestItemDate()
        {
            // Only OmDataEntity subclasses have a TimeStamp. Any other T throws.
            if (typeof(T).IsSubclassOf(typeof(OmDataEntity)))
            {
                DateTime? timestamp = null;
                using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
                {
                    // The lambda captures timestamp while it is still null, so this selects only
                    // rows whose LastOfflineChangeTime is null, meaning rows never changed
                    // offline. From those it takes the newest TimeStamp.
                    OmDataEntity item = context.Set<T>().AsNoTracking().Where(i => i.DeletedInOfflineMode == false && i.LastOfflineChangeTime == timestamp).Cast<OmDataEntity>().OrderByDescending(i => i.TimeStamp).FirstOrDefault();
                    timestamp = item?.TimeStamp;
                }

                return timestamp;
            }

            // Reached only for types outside OmDataEntity.
            throw new InvalidOperationException("Type " + typeof(T).Name + " has no TimeStamp!");
        }


        /// <summary>
        /// Get the first entity matching the 'where' clause, including entities deleted in offline mode
        /// </summary>
        /// <param name="where"></param>
        /// <param name="navigationProperties"></param>
        /// <returns></returns>
        public T GetSingleWithDeleted(Expression<Func<T, bool>> where,
            params Expression<Func<T, object>>[] navigationProperties)
        {
            T entity;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                IQueryable<T> dbQuery = context.Set<T>();

                //Apply eager loading
                dbQuery = navigationProperties.Aggregate(dbQuery, (current, navigationProperty) => current.Include(navigationProperty));

                // FirstOrDefault with no ordering, so when several rows match, which one is
                // returned is not fixed.
                entity = dbQuery.AsNoTracking().FirstOrDefault(where);
            }

            if (entity != null)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }
            return entity;
        }

        /// <summary>
        /// Get the first entity matching the 'where' clause
        /// </summary>
        /// <param name="where"></param>
        /// <param name="navigationProperties"></param>
        /// <returns></returns>
        public T GetSingle(Expression<Func<T, bool>> where,
            params Expression<Func<T, object>>[] navigationProperties)
        {
            T entity;
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                IQueryable<T> dbQuery = context.Set<T>();

                //Apply eager loading
                if (navigationProperties != null)
                {
                    dbQuery = navigationProperties.Aggregate(dbQuery, (current, navigationProperty) => current.Include(navigationProperty));
                }

                entity = dbQuery.AsNoTracking().Where(i => i.DeletedInOfflineMode == false).FirstOrDefault(where);
            }

            if (entity != null)
            {
                entity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
            }
            return entity;
        }

        public void RefreshCache()
        {
        }

        /// <summary>
        /// Remove a range of entities
        /// </summary>
        /// <param name="items"></param>
        public void Remove(params T[] items)
        {
            Remove(false, items);
        }

        /// <summary>
        /// Remove a range of entities
        /// </summary>
        /// <param name="where">Where predicate selecting the entities to remove</param>
        public void Remove(Expression<Func<T, bool>> where)
        {
            using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                // This query is tracked, unlike the readers, because RemoveRange needs entities
                // attached to this context. It is a hard delete: rows are removed whatever their
                // DeletedInOfflineMode value, and no offline change time is set.
                List<T> removedItems = context.Set<T>().AsQueryable().Where(where).ToList();

                foreach (T removedItem in removedItems)
                {
                    removedItem.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                }

                context.Set<T>().RemoveRange(removedItems);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Remove a range of entities
        /// </summary>
        /// <param name="doNotChangeUpdateTime">If true, the entities are deleted, otherwise they are marked as deleted in offline mode</param>
        /// <param name="items">Array of items to remove</param>
        public void Remove(bool doNotChangeUpdateTime, params T[] items)
        {
            // true means a physical delete with the change time kept. false means a soft delete:
            // the flag is set and the row is saved as modified with a new LastOfflineChangeTime,
            // so it is sent on.
            if (doNotChangeUpdateTime)
            {
                foreach (T item in items)
                {
                    item.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                }
            }
            else
            {
                foreach (T item in items)
                {
                    item.DeletedInOfflineMode = true;
                    item.EntityState = OmEntityWithStringId.EntityStates.Modified;
                }
            }

            UpdateInternal(doNotChangeUpdateTime, items);
        }

        /// <summary>
        /// Remove all items from a table
        /// </summary>
        public void RemoveAllItems()
        {
            using (OfflineModeDbContext dbContext = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                string tableName = dbContext.GetTableName<T>();
                // Deletes every row, soft-deleted or not, with no per-entity tracking. The table
                // name is concatenated into the SQL text and comes from the context's own mapping.
                dbContext.Database.ExecuteSqlCommand("Delete from " + tableName);
            }
        }

        /// <summary>
        /// Update or Insert a series of items
        /// Set TimeStamp for each item
        /// </summary>
        /// <param name="items">Array of items to update  </param>
        public void Update(params T[] items)
        {
            // Always stamps LastOfflineChangeTime, so these rows are picked up as offline changes.
            UpdateInternal(false, items);
        }

        /// <summary>
        /// Update or Insert a series of items
        /// Set TimeStamp for each item
        /// </summary>
        /// <param name="doNotChangeUpdateTime">If true, do not change the LastUpdated property of the item</param>
        /// <param name="items">Array of items to update or insert </param>
        public void Update(bool doNotChangeUpdateTime, params T[] items)
        {
            UpdateInternal(doNotChangeUpdateTime, items);
        }

        #endregion
    }
}
