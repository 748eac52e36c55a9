using System;
using System.Collections.Generic;

using Lanvito.Common;
using Lanvito.Common.Enums;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// Casts the data held by a data mapper into a list of business objects.
    /// </summary>
    public class DataMapCaster
    {
        /// <summary>
        /// Separate out the type checking cast to limit the libraries that need to be
        /// present in the DAL.
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static List<IBusinessObject> Cast(IDataMapper Data)
        {
            object objData = Data.Data;
            List<IBusinessObject> bizObjects = null;

            // The check uses exact types, so any other subclass or a non-list yields null; a null
            // Data throws NullReferenceException.
            Type type = objData.GetType();

            if (type.Equals(typeof(List<IBusinessObject>)))
                bizObjects = (List<IBusinessObject>)objData;
            else if (type.Equals(typeof(DeviceRecordList)))
                bizObjects = (DeviceRecordList)objData;
            else if (type.Equals(typeof(CycleReportList)))
                bizObjects = (CycleReportList)objData;

            return bizObjects;
        }
    }
}
