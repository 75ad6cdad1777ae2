// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the attributes that
// name classes, outlets and actions for the storyboard loader.
using System;

namespace Foundation
{
    /// <summary>Names a class for the host: the storyboard finds custom classes by this name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute() { }

        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, bool isWrapper) : this(name) { }

        public string Name { get; set; }
    }

    /// <summary>Marks a property that the storyboard's outlet connection of that name sets.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OutletAttribute : Attribute
    {
        public OutletAttribute() { }

        public OutletAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>Marks a method that the storyboard's action connection of that selector calls.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute() { }

        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute() { }

        public ExportAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; set; }
    }
}
