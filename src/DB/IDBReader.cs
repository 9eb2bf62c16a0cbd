/*
 * Declares row reading: check for rows, advance, get values as a Hashtable, close.
 */
using System.Collections;

namespace ElroTo.DB
{
    interface IDBReader
    {
        bool HasRows();
        bool Read();
        Hashtable GetValue();
        void Close();
    }
}
