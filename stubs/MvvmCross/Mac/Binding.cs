// Stand-in for MvvmCross 5's binding (not served by the registry): fluent binding sets from a view
// to its binding context's data, source paths that follow INotifyPropertyChanged along their steps
// (AppContext.Username, Strings[Key]) and their `+` joins with quoted text, value converters by
// name, commands run from controls, and a pop-up button's SelectedTag or a notifying target's
// property written back; with only the members this repository calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using AppKit;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// A value that can't be cast to TFrom, such as null for a value-type TFrom, throws
        /// InvalidCastException here, and the same holds for TTo in ConvertBack. MvvmCross catches
        /// that failure and returns MvxBindingConstant.UnsetValue instead. Here the exception
        /// reaches MvxPathBinding.Update, which logs a warning and leaves the target unset.
        /// </summary>
        object IMvxValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((TFrom)value, targetType, parameter, culture);

        object IMvxValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ConvertBack((TTo)value, targetType, parameter, culture);
    }
}

namespace MvvmCross.Binding
{
    /// <summary>The value converters by name: a converter class's name without its "ValueConverter" or "Converter" ending.</summary>
    public static class MvxValueConverterRegistry
    {
        static readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>();

        public static void AddAll(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var name = type.Name.EndsWith("ValueConverter", StringComparison.Ordinal) ? type.Name.Substring(0, type.Name.Length - 14)
                    : type.Name.EndsWith("Converter", StringComparison.Ordinal) ? type.Name.Substring(0, type.Name.Length - 9) : type.Name;
                converters[name] = (IMvxValueConverter)Activator.CreateInstance(type);
            }
        }

        public static IMvxValueConverter Find(string name)
            => converters.TryGetValue(name, out var converter) ? converter : throw new KeyNotFoundException("No value converter " + name);
    }

    /// <summary>
    /// One binding: reads the source path from the context's data, following each step's
    /// PropertyChanged, converts the value and sets the target property on the main thread; a
    /// source of paths and quoted texts joined by `+` gives their joined text. A command source
    /// runs from the control's Activated; a pop-up's SelectedTag and the bound property of a
    /// target with PropertyChanged are written back.
    /// </summary>
    internal sealed class MvxPathBinding
    {
        readonly IMvxBindingContext context;
        readonly object target;
        readonly string targetProperty;
        readonly List<(string Text, string[] Steps)> parts = new List<(string Text, string[] Steps)>();
        readonly string[] steps;
        readonly IMvxValueConverter converter;
        readonly object converterParameter;
        readonly List<Action> unsubscribe = new List<Action>();
        object value;

        public MvxPathBinding(IMvxBindingContext context, object target, string targetProperty, string sourcePath, IMvxValueConverter converter, object converterParameter)
        {
            this.context = context;
            this.target = target;
            this.targetProperty = targetProperty ?? DefaultProperty(target);
            this.converter = converter;
            this.converterParameter = converterParameter;
            foreach (var part in Split(sourcePath ?? string.Empty).Select(p => p.Trim()))
            {
                if (part.Length > 1 && (part[0] == '\'' || part[0] == '"') && part[part.Length - 1] == part[0])
                    parts.Add((part.Substring(1, part.Length - 2), null));
                else
                    parts.Add((null, part.Replace("[", ".[").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)));
            }
            steps = parts.Count == 1 ? parts[0].Steps : null;
        }

        public void Apply()
        {
            context.DataContextChanged += (sender, e) => OnMainThread(Update);
            if (targetProperty == "Activated")
                ((NSControl)target).Activated += (sender, e) => (value as ICommand)?.Execute(null);
            else if (target is NSPopUpButton popUp && targetProperty == "SelectedTag")
                popUp.Activated += (sender, e) => WriteBack(popUp.SelectedTag);
            else if (target is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == targetProperty)
                        WriteBack(FindProperty(target.GetType(), targetProperty).GetValue(target));
                };
            Update();
        }

        static string DefaultProperty(object target)
            => target is NSButton ? "Activated" : target is NSTextField ? "StringValue" : target is NSImageView ? "Image" : "DataContext";

        /// <summary>The source's parts: split at each `+` outside quotes.</summary>
        static IEnumerable<string> Split(string source)
        {
            int start = 0;
            char quote = '\0';
            for (int i = 0; i < source.Length; i++)
            {
                if (quote != '\0')
                {
                    if (source[i] == quote)
                        quote = '\0';
                }
                else if (source[i] == '\'' || source[i] == '"')
                {
                    quote = source[i];
                }
                else if (source[i] == '+')
                {
                    yield return source.Substring(start, i - start);
                    start = i + 1;
                }
            }
            yield return source.Substring(start);
        }

        /// <summary>Reads the paths afresh, listening to each object along them, and sets the target.</summary>
        void Update()
        {
            foreach (var action in unsubscribe)
                action();
            unsubscribe.Clear();
            var values = parts.Select(p => p.Steps == null ? p.Text : ReadPath(p.Steps)).ToList();
            object current = values.Count == 1 ? values[0] : string.Concat(values);
            value = current;
            if (targetProperty == "Activated")
                return;
            try
            {
                var property = FindProperty(target.GetType(), targetProperty);
                var converted = converter == null ? current : converter.Convert(current, property.PropertyType, converterParameter, CultureInfo.CurrentUICulture);
                property.SetValue(target, Coerce(converted, property.PropertyType));
            }
            catch (Exception e)
            {
                Mvx.Warning("Binding of {0}.{1} to {2} failed: {3}", target.GetType().Name, targetProperty, string.Join(" + ", parts.Select(p => p.Text ?? string.Join(".", p.Steps))), e.InnerException?.Message ?? e.Message);
            }
        }

        object ReadPath(string[] path)
        {
            object current = context.DataContext;
            foreach (var step in path)
            {
                if (current == null)
                    break;
                Listen(current, step);
                current = Read(current, step);
            }
            return current;
        }

        void Listen(object source, string step)
        {
            if (!(source is INotifyPropertyChanged notifying))
                return;
            var name = step.StartsWith("[", StringComparison.Ordinal) ? "Item[]" : step;
            PropertyChangedEventHandler handler = (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    OnMainThread(Update);
            };
            notifying.PropertyChanged += handler;
            unsubscribe.Add(() => notifying.PropertyChanged -= handler);
        }

        /// <summary>Sets the last step of the path on its owner to the target's value.</summary>
        void WriteBack(object targetValue)
        {
            if (steps == null || steps.Length == 0)
                return;
            object owner = context.DataContext;
            foreach (var step in steps.Take(steps.Length - 1))
                owner = owner == null ? null : Read(owner, step);
            var property = owner == null ? null : FindProperty(owner.GetType(), steps.Last());
            if (property == null)
                return;
            var converted = converter == null ? targetValue : converter.ConvertBack(targetValue, property.PropertyType, converterParameter, CultureInfo.CurrentUICulture);
            property.SetValue(owner, Coerce(converted, property.PropertyType));
        }

        static object Read(object source, string step)
        {
            if (!step.StartsWith("[", StringComparison.Ordinal))
                return FindProperty(source.GetType(), step)?.GetValue(source);
            var key = step.Substring(1, step.Length - 2);
            if (source is IList list && int.TryParse(key, out var index))
                return index < list.Count ? list[index] : null;
            return source.GetType().GetProperty("Item", new[] { typeof(string) })?.GetValue(source, new object[] { key });
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        static object Coerce(object value, Type type)
        {
            if (value == null)
                return type == typeof(string) ? string.Empty : type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            if (type == typeof(nint))
                return (nint)System.Convert.ToInt64(value);
            return System.Convert.ChangeType(value is nint n ? (long)n : value, type, CultureInfo.InvariantCulture);
        }

        static void OnMainThread(Action action)
        {
            if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                dispatcher.RequestMainThreadAction(action);
            else
                action();
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        event EventHandler DataContextChanged;
        void DelayBind(Action action);
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<Action> delayed = new List<Action>();
        object dataContext;

        public event EventHandler DataContextChanged;

        /// <summary>The data the bindings read; setting it runs the delayed bindings once, then re-reads every binding.</summary>
        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                var actions = delayed.ToList();
                delayed.Clear();
                foreach (var action in actions)
                    action();
                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Runs the action now if there is data, else once data is set.</summary>
        public void DelayBind(Action action)
        {
            if (dataContext != null)
                action();
            else
                delayed.Add(action);
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner)
            where TOwner : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);

        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext.DelayBind(action);
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        readonly TOwner owner;
        readonly List<MvxBaseFluentBindingDescription> descriptions = new List<MvxBaseFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwner owner)
        {
            this.owner = owner;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(target);
            descriptions.Add(description);
            return description;
        }

        /// <summary>Starts every binding of the set on the owner's binding context.</summary>
        public void Apply()
        {
            foreach (var description in descriptions)
                description.Create(owner.BindingContext).Apply();
            descriptions.Clear();
        }
    }

    public abstract class MvxBaseFluentBindingDescription
    {
        protected object Target;
        protected string TargetProperty;
        protected string SourcePath;
        protected IMvxValueConverter Converter;
        protected object ConverterParameter;

        internal MvxPathBinding Create(IMvxBindingContext context)
            => new MvxPathBinding(context, Target, TargetProperty, SourcePath, Converter, ConverterParameter);

        /// <summary>The path of a lambda's body: properties joined by dots, an indexer's constant key in brackets.</summary>
        protected static string PathOf(Expression expression)
        {
            switch (expression)
            {
                case LambdaExpression lambda:
                    return PathOf(lambda.Body);
                case UnaryExpression unary:
                    return PathOf(unary.Operand);
                case MemberExpression member:
                    var owner = PathOf(member.Expression);
                    return owner.Length == 0 ? member.Member.Name : owner + "." + member.Member.Name;
                case MethodCallExpression call when call.Method.Name == "get_Item":
                    return PathOf(call.Object) + "[" + Expression.Lambda(call.Arguments[0]).Compile().DynamicInvoke() + "]";
                case ParameterExpression _:
                    return string.Empty;
                default:
                    throw new ArgumentException("Not a binding path: " + expression);
            }
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxBaseFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target)
        {
            Target = target;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            TargetProperty = PathOf(targetProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            TargetProperty = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            SourcePath = PathOf(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePath)
        {
            SourcePath = sourcePath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            Converter = MvxValueConverterRegistry.Find(converterName);
            ConverterParameter = converterParameter;
            return this;
        }
    }
}
