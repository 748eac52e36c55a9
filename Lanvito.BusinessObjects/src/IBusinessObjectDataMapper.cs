/*
 * Extends the data mapper contract with a list of mapped business objects.
 */
using System.Collections.Generic;

namespace Lanvito.BusinessObjects
{
    public interface IBusinessObjectDataMapper: IDataMapper
    {
        List<IBusinessObject> BusinessObjectCollection {get; }
    }
}
