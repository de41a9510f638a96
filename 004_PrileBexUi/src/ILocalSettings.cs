/*
 * Declares a read-write IsSubscribed flag plus a PropertyChanged event, so implementers can
 * announce changes.
 */
using System.ComponentModel;

namespace PrileBex.Ui;

public interface ILocalSettings
{
    bool IsSubscribed { get; set; }

    event PropertyChangedEventHandler PropertyChanged;
}
