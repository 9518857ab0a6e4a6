// Stand-in for the outside ReflectionStudio framework: only the two members that the report calls.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        public virtual void SetUp(Dictionary<String, Object> dicParamater)
        {
        }
    }
}

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(String message, Exception err)
        {
            Console.Error.WriteLine(message);
            Console.Error.WriteLine(err);
        }
    }
}
