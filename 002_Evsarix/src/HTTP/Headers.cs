/*
 * Stores HTTP header names with their lists of values and writes them out as request header lines.
 * Names are matched case-insensitively by a linear scan in GetAll, which also creates an empty
 * entry for an unknown name, so Get and Contains on a missing name add it; such empty entries
 * write nothing. Add appends, which allows repeated headers, while Set replaces all values with
 * one.
 */
using System.IO;
using System.Text;
using System.Linq;

using System.Collections.Generic;

namespace HTTP
{
  public class Headers
  {
    Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
    public Headers() { }

    public void Add(string name, string value) {
      GetAll(name).Add(value);
    }

    public string Get(string name) {
      var headers = GetAll(name);
      if (headers.Count == 0) {
        return string.Empty;
      }

      return headers[0];
    }

    public bool Contains(string name) {
      var headers = GetAll(name);
      if (headers.Count == 0) {
        return false;
      }

      return true;
    }

    public List<string> GetAll(string name) {
      foreach (string headerName in headers.Keys) {
        if (string.Compare(name, headerName, true) == 0) {
          return headers[headerName];
        }
      }

      var newHeaderValue = new List<string>();
      headers.Add(name, newHeaderValue);

      return newHeaderValue;
    }

    public void Set(string name, string value) {
      var headers = GetAll(name);
      headers.Clear();
      headers.Add(value);
    }

    public void Pop(string name) {
      foreach (string headerName in headers.Keys.ToList<string>()) {
        if (string.Compare(name, headerName, true) == 0) {
          headers.Remove(headerName);
        }
      }
    }

    public void Write(BinaryWriter stream) {
      foreach (string key in headers.Keys) {
        foreach (string value in headers[key]) {
          // Each value becomes its own "Name: value" line in ASCII followed by the request's line
          // ending, so two values for one name give two lines.
          stream.Write(Encoding.ASCII.GetBytes(key + ": " + value));
          stream.Write(HTTP.Request.EOL);
        }
      }
    }

    public List<string> Keys { get { return headers.Keys.ToList<string>(); } }

    public void Clear() {
      headers.Clear();
    }
  }
}
