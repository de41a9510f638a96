/*
 * Declares a warnings store read by state as a Maybe, and written by insert.
 */
namespace PrileBex.Core.Repository;

using PrileBex.Core.Models;
using System.Threading.Tasks;

public interface IWarningsRepository
{
    Task<Maybe<WarningData>> GetWarnings(string state);

    Task InsertWarning(WarningData warning);
}
