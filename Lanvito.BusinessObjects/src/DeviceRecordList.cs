/*
 * Named IBusinessObject list that LogRecordDataMapper stores records in.
 */
using System.Collections.Generic;

namespace Lanvito.BusinessObjects
{
    public class DeviceRecordList : List<IBusinessObject>
    {
    }
}
