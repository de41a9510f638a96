/*
 * Exposes an async SQLite connection that may be null when read.
 */
using SQLite;

namespace PrileBex.Core;

public interface ISQLite
{
    SQLiteAsyncConnection? Connection { get; }
}
