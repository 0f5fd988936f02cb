/*
 * Extends the generic repository for OmContainer with two queries. One counts containers matching
 * a predicate. The other returns a list from a container predicate combined with a
 * ContainerListFilter, a predicate on contained items, a fill flag and navigation properties to
 * load.
 */
using System.Collections.Generic;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace ElnoTra
{
    public interface IContainerRepository : IGenericDataRepository<OmContainer>
    {
        int GetContainerCount(System.Linq.Expressions.Expression<System.Func<OmContainer, bool>> containerWhere);

        List<OmContainer> GetContainerList(System.Linq.Expressions.Expression<System.Func<OmContainer, bool>> containerWhere, ContainerListFilter filter, System.Linq.Expressions.Expression<System.Func<OmContainerItem, bool>> includedItemWhere, bool fillContainer, params System.Linq.Expressions.Expression<System.Func<OmContainer, object>>[] navigationProperties);
    }
}
