/*
 * Declares an empty interface, so implementing it requires no members.
 */
namespace EVBERO.CommissionEngine.Core.Persistence.Interfaces
{
    public interface IUnitOfWork
    {
    }
}
