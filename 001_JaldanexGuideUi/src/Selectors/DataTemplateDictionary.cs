using System;
using System.Collections.Generic;
using System.Windows;

namespace Jaldanex.Guide.Ui.Selectors
{
    /// <summary>
    /// A strongly typed <see cref="Dictionary{TKey,TValue}"/> that allows
    /// the lookup for <see cref="DataTemplate"/>s based on the <see cref="Type"/>s
    /// they should represent.
    /// </summary>
    public class DataTemplateDictionary : Dictionary<Type, DataTemplate>
    {
    }
}
