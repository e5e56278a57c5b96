// The start: plays the game from its first scene and turns each line of standard input into a tap.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// Sets an invariant culture, registers and starts the game, and lets it run one second before
    /// reading input. Each input line then becomes a wait or a tap until input ends, and then the
    /// engine quits.
    /// </summary>
    public static void Main(string[] args)
    {
        // Both the default for new threads and the current thread's culture are set.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        GameHost.Register();
        GameHost.Start();
        Engine.Run(1f);

        string line;
        // ReadLine returns null at end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            Taps.Run(line);
        }

        Engine.Quit();
    }
}

/// <summary>
/// One line of input: "Type.Method args", "Type[i].Method args" or a number of seconds to wait.
/// Blank lines and lines starting with '#' are skipped.
/// </summary>
public static class Taps
{
    /// <summary>
    /// Echoes each kept line with "&gt; ". Text that parses as a float, such as "2.5" or "1e1",
    /// runs the game that many seconds. Any other text is a tap followed by one second of running.
    /// </summary>
    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);

        float seconds;
        // Blank and '#' lines return before the echo, so they leave no trace in the output.
        if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Engine.Run(seconds);
            return;
        }

        Tap(line);
        // Tap's result is not checked, so a failed tap still runs one second.
        Engine.Run(1f);
    }

    /// <summary>
    /// Calls the public method on the component; returns false (after printing one line) when the
    /// tap could not be made.
    /// </summary>
    public static bool Tap(string line)
    {
        List<string> words = Split(line.Trim());
        string target = words[0];
        // The last dot separates the method, so the type part may be a dotted full name, e.g.
        // "A.B.Click" gives type "A.B". A dot first or last is rejected.
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1)
        {
            Console.WriteLine("Unknown tap: " + line);
            return false;
        }
        string methodName = target.Substring(dot + 1);
        string typeText = target.Substring(0, dot);
        List<string> args = words.Skip(1).ToList();

        Type type;
        int index;
        if (!ParseTarget(typeText, out type, out index))
        {
            Console.WriteLine("Unknown type: " + typeText);
            return false;
        }

        // Static and instance methods are both kept, with all their overloads; generic method
        // definitions are dropped.
        MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition).ToArray();
        if (methods.Length == 0)
        {
            Console.WriteLine("Unknown method: " + type.Name + "." + methodName);
            return false;
        }

        MethodInfo method = null;
        object[] values = null;
        string error = null;
        // Overloads whose parameter count equals the argument count are tried first; OrderBy is
        // stable, so ties keep reflection order. The first overload whose arguments all convert is
        // called.
        foreach (MethodInfo m in methods.OrderBy(m => m.GetParameters().Length == args.Count ? 0 : 1))
        {
            ParameterInfo[] ps = m.GetParameters();
            // PointerEventData parameters are never required, because a blank one is made.
            // OnClick(PointerEventData) called with no arguments has 0 required and 1 allowed, so
            // it fits.
            int required = ps.Count(p => !p.IsOptional && p.ParameterType != typeof(PointerEventData));
            if (args.Count < required || args.Count > ps.Length)
            {
                continue;
            }
            object[] converted = new object[ps.Length];
            bool ok = true;
            for (int i = 0; i < ps.Length && ok; i++)
            {
                if (i >= args.Count)
                {
                    // Missing optional arguments take their declared defaults.
                    converted[i] = ps[i].ParameterType == typeof(PointerEventData) ? new PointerEventData() : ps[i].DefaultValue;
                    continue;
                }
                // The loop stops at the first failed conversion. error keeps the last overload's
                // failure and is printed only if no overload fits; with no conversion tried it
                // stays null.
                ok = Convert(args[i], ps[i].ParameterType, out converted[i], out error);
            }
            if (ok)
            {
                method = m;
                values = converted;
                break;
            }
        }
        if (method == null)
        {
            Console.WriteLine(error ?? ("No " + type.Name + "." + methodName + " takes " + args.Count + " argument(s)"));
            return false;
        }

        object instance = null;
        if (!method.IsStatic)
        {
            // Static methods ignore the "[i]" index. Instance methods act on the index-th object
            // Engine.FindAll returns for the type.
            instance = Find(type, index);
            if (instance == null)
            {
                Console.WriteLine("No active " + typeText);
                return false;
            }
        }

        try
        {
            method.Invoke(instance, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown by the called method is logged, and the tap still counts as
            // made.
            Debug.LogException(e.InnerException ?? e);
        }
        return true;
    }

    /// <summary>
    /// Splits on whitespace. Double-quoted text is one word without its quotes: Say "hello world" 3
    /// gives Say, hello world and 3. An unclosed quote runs to the end, and a quote inside a word
    /// stays in it.
    /// </summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
                continue;
            }
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                if (end < 0)
                {
                    end = line.Length;
                }
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            int start = i;
            while (i < line.Length && !char.IsWhiteSpace(line[i]))
            {
                i++;
            }
            words.Add(line.Substring(start, i - start));
        }
        return words;
    }

    /// <summary>
    /// "Type" or "Type[i]": a component class or interface found by its name.
    /// </summary>
    static bool ParseTarget(string text, out Type type, out int index)
    {
        type = null;
        index = 0;
        string name = text;
        int open = text.IndexOf('[');
        if (open > 0)
        {
            if (!text.EndsWith("]") || !int.TryParse(text.Substring(open + 1, text.Length - open - 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0)
            {
                return false;
            }
            name = text.Substring(0, open);
        }
        type = FindType(name);
        return type != null;
    }

    /// <summary>
    /// Returns the first type, by short or full name, that is a Component or an interface,
    /// searching assemblies in GetAssemblies order. If an assembly fails to load some types, the
    /// ones that did load are still searched.
    /// </summary>
    static Type FindType(string name)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type t in types)
            {
                if ((t.Name == name || t.FullName == name) && (typeof(Component).IsAssignableFrom(t) || t.IsInterface))
                {
                    return t;
                }
            }
        }
        return null;
    }

    static object Find(Type type, int index)
    {
        List<object> found = ((IEnumerable<object>)Engine.FindAll(type)).ToList();
        // An index past the end of the list gives null, which callers report as "No active".
        return index < found.Count ? found[index] : null;
    }

    /// <summary>
    /// Turns argument text into the parameter type. Numbers use the invariant culture, enums match
    /// names ignoring case, and component or interface parameters take a target such as "Type[1]"
    /// that is resolved now. Parse errors become an error message instead of an exception.
    /// </summary>
    static bool Convert(string text, Type type, out object value, out string error)
    {
        value = null;
        error = null;
        try
        {
            if (type == typeof(string))
            {
                value = text;
            }
            else if (type == typeof(int))
            {
                value = int.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(long))
            {
                value = long.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(float))
            {
                value = float.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(double))
            {
                value = double.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(bool))
            {
                value = bool.Parse(text);
            }
            else if (type.IsEnum)
            {
                value = Enum.Parse(type, text, true);
            }
            else if (type == typeof(PointerEventData))
            {
                // "x,y" (the pointer's position) or "x,y,dx,dy" (position and delta).
                float[] n = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                // "3,4" sets the position with a zero delta and "3,4,1,-1" also sets delta (1,
                // -1); any other count is rejected.
                if (n.Length != 2 && n.Length != 4)
                {
                    error = "Cannot convert " + text + " to " + type.Name;
                    return false;
                }
                value = new PointerEventData { position = new Vector2(n[0], n[1]), delta = n.Length == 4 ? new Vector2(n[2], n[3]) : Vector2.zero };
            }
            else if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                Type argType;
                int index;
                // The named type must be assignable to the parameter, so an interface parameter
                // accepts any implementing component.
                if (!ParseTarget(text, out argType, out index) || !type.IsAssignableFrom(argType))
                {
                    error = "Cannot use " + text + " as " + type.Name;
                    return false;
                }
                value = Find(argType, index);
                if (value == null)
                {
                    error = "No active " + text;
                    return false;
                }
            }
            else
            {
                error = "Cannot convert " + text + " to " + type.Name;
                return false;
            }
            return true;
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
        {
            error = "Cannot convert " + text + " to " + type.Name;
            return false;
        }
    }
}
