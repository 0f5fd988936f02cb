/*
 * Declares the data-access contract for repositories in two layers. The non-generic layer offers
 * id checks, the set of all ids, a count and the newest item date, so callers can query any
 * repository without knowing its entity type. The generic layer covers entities with string ids.
 * It adds reads by LINQ expression predicates, paging with a string sort key and direction, eager
 * loading through navigation property expressions, and add, update and remove through params
 * arrays. Several operations come in pairs, a plain variant and a "WithDeleted" or
 * doNotChangeUpdateTime overload.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Runtime.Caching;
using System.Security.Cryptography;
using LinqKit;
using PrisaRio;
using PelreTec;
using PelreTec.Structure;

namespace ElnoTra
{
    /// <summary>
    /// Interface which defines generic data method
    /// </summary>
    public interface IGenericDataRepository
    {
        bool Exists(string id);
        bool ExistsWithDeleted(string id);
        HashSet<string> GetAllIds();
        int GetCount();
        DateTime? GetNewestItemDate();
    }
    /// <summary>
    /// The constraint to OmEntityWithStringId ties T to the string ids used by the inherited
    /// non-generic members such as Exists and GetAllIds.
    /// </summary>
    public interface IGenericDataRepository<T> : IGenericDataRepository where T : OmEntityWithStringId
    {
        List<T> GetAll();
        List<T> GetAllDeleted();
        List<T> GetAllDeleted(Expression<Func<T, bool>> where);
        IList<T> GetPagedList(Expression<Func<T, bool>> where, int skip, int take, string order, bool orderDesc, params Expression<Func<T, object>>[] navigationProperties);
        List<T> GetList(Expression<Func<T, bool>> where, params Expression<Func<T, object>>[] navigationProperties);
        List<T> GetListWithDeleted(Expression<Func<T, bool>> where, params Expression<Func<T, object>>[] navigationProperties);

        int GetCount(Expression<Func<T, bool>> where);

        T GetSingleWithDeleted(Expression<Func<T, bool>> where, params Expression<Func<T, object>>[] navigationProperties);
        T GetSingle(Expression<Func<T, bool>> where, params Expression<Func<T, object>>[] navigationProperties);

        void Add(params T[] items);
        void Add(bool doNotChangeUpdateTime, params T[] items);

        void Update(params T[] items);
        void Update(bool doNotChangeUpdateTime, params T[] items);

        void Remove(params T[] items);
        void Remove(Expression<Func<T, bool>> where);
        void Remove(bool doNotChangeUpdateTime, params T[] items);

        void RemoveAllItems();
    }
}
