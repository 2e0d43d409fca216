/*
 * Contract for backends that write, read and delete a keyed dictionary by name.
 */
using System.Collections.Generic;


interface ISaveHandler
{
    void Write(Dictionary<string, object> data, string fileName);
    Dictionary<string, object> Read(string fileName);
    void Clear(string fileName);
}
