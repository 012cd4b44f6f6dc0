using Jaldanex.Guide.Ui.Tools;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui
{
    /// <summary>
    /// Logically sort strings (e.g. "Element10" comes after "Element2" instead of before like standard sort algorithms would do)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DefaultStringComparer<T> : IComparer, IComparer<string>
    {
        private readonly Func<T, string> _convertToString;

        public DefaultStringComparer(Func<T, string> convertToString)
        {
            _convertToString = convertToString;
        }

        public int Compare(string first, string second)
        {
            // Digit runs compare by numeric value, so "Element2" sorts before "Element10".
            return WinApi.StrCmpLogicalW(first, second);
        }

        public int Compare(object first, object second)
        {
            // Each item must be a T or the cast throws; the strings compared come from the
            // supplied converter.
            var firstStr = _convertToString((T) first);
            var secondStr = _convertToString((T) second);
            return Compare(firstStr, secondStr);
        }
    }
}
