using System;
using System.Reflection;

namespace WebEcs
{
    /// <summary>
    /// Creates a WebScript, loads the script file and prints every public field as name = value.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            WebScript webScript = new WebScript();
            webScript.InitializeWebScript();
            foreach (FieldInfo fiField in typeof(WebScript).GetFields())
            {
                Console.WriteLine(fiField.Name + " = " + fiField.GetValue(webScript));
            }
        }
    }
}
