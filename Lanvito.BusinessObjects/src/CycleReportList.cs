/*
 * A named IBusinessObject list type that DataMapCaster.Cast recognises.
 */
using System.Collections.Generic;

namespace Lanvito.BusinessObjects
{
    public class CycleReportList : List<IBusinessObject>
    {

    }
}
