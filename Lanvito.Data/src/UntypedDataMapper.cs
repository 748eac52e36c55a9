/*
 * Copies every reader row into an ArrayList as an array of DictionaryEntry name/value pairs, one
 * per column in column order, with no type mapping. The constructor flag decides whether a read
 * error is logged and swallowed or rethrown. The list is never cleared before a read, so setting
 * Reader again appends.
 */
using System;
using System.Collections;
using System.Data.Common;

using Lanvito.Common;

namespace Lanvito.Data
{
    public class UntypedDataMapper
    {
        /// <summary>
        /// Null until Reader is first set, so Data returns null before that.
        /// </summary>
        private ArrayList _list = null;
        private bool _consumeErrors = false;

        public UntypedDataMapper(bool ConsumeErrors)
        {
            this._consumeErrors = ConsumeErrors;
        }

        public ArrayList Data
        {
            get { return _list; }
        }

        /// <summary>
        /// Bind our DeviceRecordMapper to an OleDbReader
        /// </summary>
        public DbDataReader Reader
        {
            set
            {
                // Instatiate the collection
                if (_list == null) _list = new ArrayList();

                try
                {
                    // Keep reading until null is returned
                    while (value.Read())
                    {
                        DictionaryEntry[] entries = new DictionaryEntry[value.FieldCount];

                        for (int i = 0; i < value.FieldCount; i++)
                        {
                            DictionaryEntry entry = new DictionaryEntry();

                            entry.Key = value.GetName(i);
                            // A null column is stored as the value GetValue returns for it, with
                            // no conversion.
                            entry.Value = value.GetValue(i);

                            entries[i] = entry;
                        }

                        this._list.Add(entries);
                    }
                }
                catch (Exception e)
                {
                    // Rows read before the error stay in the list whether the error is logged or
                    // rethrown.
                    if (this._consumeErrors)
                        ErrorHandler.GetInstance().LogException("UntypedDataMapper.Reader error: ", e);
                    else
                        throw;
                }
            }
        }

        public void Dispose()
        {
            // Empties the list but keeps the same instance that Data returns.
            if (_list != null) _list.Clear();
        }
    }
}
