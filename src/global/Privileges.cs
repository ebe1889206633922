/*
 * An observable collection of Privilege items, so bound lists follow adds and removals.
 */
using WpfApplication3.global;

namespace global
{
    public class Privileges : System.Collections.ObjectModel.ObservableCollection<Privilege>
    {
    }
}
