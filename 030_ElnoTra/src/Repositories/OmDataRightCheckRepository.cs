/*
 * Returns entities of type T that the current user may access, read through a fresh DbContext for
 * each call. DataQuery joins each entity to its OmDataRight records and keeps a row only if a
 * record names everyone, the user or one of the user's roles, grants every requested right, and is
 * within its validity dates. To find the user's roles, it calls itself for OmRole with roles off
 * and RightKey checking on. GetList and GetSingle run that query without change tracking and mark
 * the results Unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using PelreTec;
using PelreTec.Structure;

namespace ElnoTra.Repositories;

public sealed class OmDataRightCheckRepository<T>
    where T : OmDataEntity
{
    /// <summary>
    /// Supplies the current user and the connection string from which each call opens its own
    /// context.
    /// </summary>
    private readonly OmConnectionBase _connection;

    private readonly bool _includeRoles;

    /// <summary>
    /// Every one of these flags must be present in a data-right record for its entity to be
    /// returned.
    /// </summary>
    private readonly OmRights _rights;

    /// <summary>
    /// When true, only data-right records with a RightKey count. The query reads this field when it
    /// executes, not when it is built.
    /// </summary>
    private bool _checkRightKey;

    public OmDataRightCheckRepository(OmConnectionBase connection, OmRights rights)
    {
        _connection = connection;
        _rights = rights;
        _checkRightKey = false;
        _includeRoles = true;
    }

        private IQueryable<TResult> DataQuery<TResult>(DbContext context, bool includeRoles)
            where TResult : OmDataEntity
        {
            // Both filters compare against the user's Id, so a missing user is rejected before any
            // query is built.
            if (_connection.User == null)
            {
                throw new InvalidOperationException("CurrentConnection.User is null");
            }

            var dataSet = context.Set<TResult>();
            var rightSet = context.Set<OmDataRight>();

            // Roles are themselves rights-checked entities: the user's roles are those OmRole rows
            // whose own data rights grant the requested rights and carry a RightKey.
            if (includeRoles)
            {
                var origCheckKeyValue = _checkRightKey;
                _checkRightKey = true;
                var roleSet = DataQuery<OmRole>(context, false);
                // ToList runs the role query now, while _checkRightKey is still true; deferring it
                // would read the restored value.
                var roleIds = roleSet.Select(r => r.Id).ToList();
                _checkRightKey = origCheckKeyValue;

                // A LegitimateId of Guid.Empty matches any user. The bit test needs all requested
                // flags: asking for Read|Write rejects a record that grants only Read.
                return dataSet.Join(rightSet, r => r.Id, dr => dr.DataId, (d, dr) => new { Data = d, DataRight = dr })
                    .Where(x =>
                        (x.DataRight.LegitimateId == Guid.Empty || x.DataRight.LegitimateId == _connection.User.Id ||
                         roleIds.Contains(x.DataRight.LegitimateId)) &&
                        (!_checkRightKey || x.DataRight.RightKey != null) &&
                        ((x.DataRight.Rights & _rights) == _rights) &&
                        (x.DataRight.ValidFrom == null || x.DataRight.ValidFrom <= DateTime.Now) &&
                        (x.DataRight.ValidTo == null || x.DataRight.ValidTo >= DateTime.Now))
                    .Select(d => d.Data);
            }

            // Without roles, only records for everyone or for the user's own Id qualify.
            return dataSet.Join(rightSet, r => r.Id, dr => dr.DataId, (d, dr) => new { Data = d, DataRight = dr })
                // ReSharper disable once ConvertToLinqExpression
                .Where(x =>
                    (x.DataRight.LegitimateId == Guid.Empty || x.DataRight.LegitimateId == _connection.User.Id) &&
                    (!_checkRightKey || x.DataRight.RightKey != null) &&
                    ((x.DataRight.Rights & _rights) == _rights) &&
                    (x.DataRight.ValidFrom == null || x.DataRight.ValidFrom <= DateTime.Now) &&
                    (x.DataRight.ValidTo == null || x.DataRight.ValidTo >= DateTime.Now))
                .Select(d => d.Data);
        }

        public IList<T> GetList(Expression<Func<T, bool>> where,
            params Expression<Func<T, object>>[] navigationProperties)
        {
            List<T> result;
            using (var context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
            {
                var data = DataQuery<T>(context, _includeRoles);
                data = navigationProperties.Aggregate(data,
                    (current, navigationProperty) => current.Include(navigationProperty));
                // An entity with several matching right records appears once per record in the
                // join, so rows are grouped by Id in memory and the first one is kept.
                result = data.AsNoTracking().Where(where).ToList().GroupBy(i => i.Id).Select(i => i.FirstOrDefault())
                    .ToList();
            }

            // The entities are detached because of AsNoTracking, so their state is set by hand to
            // show they are unmodified.
            foreach (var stringEntity in result)
            {
            stringEntity.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
        }

        return result;
    }

    public T? GetSingle(Expression<Func<T, bool>> where)
    {
        T? result;
        using (var context = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
        {
            var data = DataQuery<T>(context, _includeRoles);
            // FirstOrDefault picks one of possibly several joined rows, or returns null when none
            // match.
            result = data.AsNoTracking().FirstOrDefault(where);
        }

        if (result != null)
        {
            result.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
        }

        return result;
    }
}
