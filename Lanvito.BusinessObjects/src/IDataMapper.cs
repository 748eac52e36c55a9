/*
 * Disposable mapper contract: a DbDataReader goes in through a write-only property, and results
 * come out as Data.
 */
using System;
using System.Data.Common;


namespace Lanvito.BusinessObjects
{
    public interface IDataMapper: IDisposable
    {
        object Data { get; }
        DbDataReader Reader { set; }
    }
}
