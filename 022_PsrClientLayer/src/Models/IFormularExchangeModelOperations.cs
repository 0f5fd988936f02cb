/*
 * Single callback that refreshes the assignment for a given FormularExchangeOldItem.
 */
namespace PsrClientLayer.Models
{
    public interface IFormularExchangeModelOperations
    {
        void RefreshExchangeOldItemAssignment(FormularExchangeOldItem formularExchangeOldItem);
    }
}
