// Stand-in for the Silverlight plug-in: the runtime types that src/ and its XAML use, the XAML
// parser behind Application.LoadComponent, the UI thread (Dispatcher, DispatcherTimer), the
// hosting page (HtmlPage) and the plug-in's start (Plugin.Run). Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.UI; }
        }
    }

    public class UIElement : DependencyObject
    {
        internal int row;
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;

        public string Name { get; set; }

        public object FindName(string name)
        {
            return names != null && names.TryGetValue(name, out object found) ? found : null;
        }
    }

    public class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool isTerminating)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<XNamespace, string[]> Namespaces = new Dictionary<XNamespace, string[]>
        {
            ["http://schemas.microsoft.com/winfx/2006/xaml/presentation"] = new[] { "System.Windows", "System.Windows.Controls" },
            ["http://schemas.telerik.com/2008/xaml/presentation"] = new[] { "Telerik.Windows.Controls", "Telerik.Windows.Controls.ChartView" }
        };

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public UIElement RootVisual { get; set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        /// <summary>
        /// Reads the XAML that "/Assembly;component/Path" names, embedded under Path, onto component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
            {
                Fill(component, XElement.Load(stream), new Dictionary<string, object>());
            }
        }

        static Type TypeOf(XName name)
        {
            return Namespaces[name.Namespace].Select(ns => typeof(Application).Assembly.GetType(ns + "." + name.LocalName)).First(t => t != null);
        }

        /// <summary>
        /// Attribute text becomes the property type only by enum parsing or Convert.ChangeType with
        /// the invariant culture. Markup extensions such as {Binding} or {StaticResource} are
        /// therefore not understood here, unlike Silverlight's XAML parser, which resolves them.
        /// </summary>
        static object Convert(string text, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the property, or adds to it when it holds a collection.
        /// </summary>
        static void Put(object target, PropertyInfo property, object value)
        {
            if (property.GetValue(target) is IList list)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        static void Fill(object target, XElement element, Dictionary<string, object> names)
        {
            if (target is FrameworkElement framework)
            {
                framework.names = names;
            }
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string[] name = attribute.Name.LocalName.Split('.');
                if (attribute.Name.Namespace == X)
                {
                    if (name[0] == "Name")
                    {
                        names[attribute.Value] = target;
                        ((FrameworkElement)target).Name = attribute.Value;
                    }
                }
                else if (name.Length == 2)
                {
                    MethodInfo setter = TypeOf(element.GetDefaultNamespace() + name[0]).GetMethod("Set" + name[1]);
                    setter.Invoke(null, new[] { target, Convert(attribute.Value, setter.GetParameters()[1].ParameterType) });
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name[0]);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    foreach (XElement item in child.Elements())
                    {
                        Put(target, target.GetType().GetProperty(name[1]), Create(item, names));
                    }
                }
                else
                {
                    PropertyInfo content = new[] { "Children", "Child", "Content" }.Select(target.GetType().GetProperty).First(p => p != null);
                    Put(target, content, Create(child, names));
                }
            }
        }

        static object Create(XElement element, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(TypeOf(element.Name));
            Fill(created, element, names);
            return created;
        }

        /// <summary>
        /// The plug-in's run: Startup as the UI thread's first call, the UI thread for the given
        /// time, then Exit.
        /// </summary>
        internal void Run(TimeSpan time)
        {
            Dispatcher.UI.BeginInvoke(() => Startup?.Invoke(this, new StartupEventArgs()));
            Dispatcher.UI.Run(time);
            Exit?.Invoke(this, EventArgs.Empty);
        }

        internal void Report(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }
    }

    /// <summary>
    /// What the browser's plug-in does with an application: starts it and runs its UI thread.
    /// </summary>
    public static class Plugin
    {
        public static void Run(Application application, TimeSpan time)
        {
            application.Run(time);
        }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
        /// <summary>
        /// Background is kept here as the plain string written in the XAML, as it is on Panel,
        /// while Silverlight's Background is a Brush converted from that text.
        /// </summary>
        public string Background { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public string Background { get; set; }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public static void SetRow(UIElement element, int value)
        {
            element.row = value;
        }
    }

    public class RowDefinition : DependencyObject
    {
        public string Height { get; set; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The one UI thread: runs queued calls and timer ticks one at a time on the thread that runs it.
    /// </summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher UI = new Dispatcher();
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        internal readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();
        readonly Queue<Action> calls = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            lock (calls)
            {
                calls.Enqueue(action);
            }
        }

        /// <summary>
        /// Silverlight gives no way to run its Dispatcher. Here the calling thread becomes the UI
        /// thread for the given time. On return, every timer and queued call is dropped, so a later
        /// run starts with none.
        /// </summary>
        internal void Run(TimeSpan time)
        {
            TimeSpan end = Clock.Elapsed + time;
            try
            {
                while (Clock.Elapsed < end)
                {
                    Action action = null;
                    lock (calls)
                    {
                        if (calls.Count > 0)
                        {
                            action = calls.Dequeue();
                        }
                    }
                    TimeSpan now = Clock.Elapsed;
                    DispatcherTimer timer = action == null ? timers.Where(t => t.due <= now).OrderBy(t => t.due).FirstOrDefault() : null;
                    if (timer != null)
                    {
                        // A timer far behind skips the ticks it missed instead of bursting.
                        timer.due = timer.due + timer.Interval < now ? now + timer.Interval : timer.due + timer.Interval;
                        action = timer.OnTick;
                    }
                    if (action == null)
                    {
                        Thread.Sleep(1);
                        continue;
                    }
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        var args = new ApplicationUnhandledExceptionEventArgs(e, false);
                        Application.Current?.Report(args);
                        if (!args.Handled)
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                timers.Clear();
                calls.Clear();
            }
        }
    }

    public class DispatcherTimer
    {
        internal TimeSpan due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = Dispatcher.Clock.Elapsed + Interval;
            if (!Dispatcher.UI.timers.Contains(this))
            {
                Dispatcher.UI.timers.Add(this);
            }
        }

        internal void OnTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>
    /// The hosting page: a script it is given goes to standard error, where a browser would run it.
    /// </summary>
    public class HtmlWindow
    {
        /// <summary>
        /// The script is only written to standard error and null is returned. Silverlight's
        /// HtmlWindow.Eval instead runs it in the hosting page and returns its result.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
