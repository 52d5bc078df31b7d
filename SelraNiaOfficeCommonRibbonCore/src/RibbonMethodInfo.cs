using System;
using System.Globalization;
using System.Reflection;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// A ribbon callback as the host sees it through RibbonExtension's IReflect: a method named as in the
    /// customUI XML, with the parameters Office passes for that kind of callback. Invoking it hands the
    /// arguments to RibbonExtension.Invoke, which finds the component by the control id and runs the callback.
    /// </summary>
    internal sealed class RibbonMethodInfo : MethodInfo
    {
        private readonly RibbonExtension _manager;
        private readonly string _name;
        private readonly RibbonComponentCallback _callback;
        private readonly Type _returnType;
        private readonly ParameterInfo[] _parameters;
        private readonly bool _isLoad;

        private RibbonMethodInfo(RibbonExtension manager, string name, RibbonComponentCallback callback,
            bool isLoad, Type returnType, params object[] parameters)
        {
            _manager = manager;
            _name = name;
            _callback = callback;
            _isLoad = isLoad;
            _returnType = returnType;
            // parameters holds name, type pairs.
            _parameters = new ParameterInfo[parameters.Length / 2];
            for (int i = 0; i < _parameters.Length; i++)
            {
                _parameters[i] = new RibbonParameterInfo(this, (string)parameters[2 * i], (Type)parameters[2 * i + 1], i);
            }
        }

        #region Factory methods

        /// <summary>
        /// customUI onLoad: void Load(IRibbonUI ribbon). After the extension keeps the IRibbonUI, the
        /// ribbon's Load event is raised.
        /// </summary>
        internal static RibbonMethodInfo RibbonLoadMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, true, typeof(void), "ribbon", typeof(IRibbonUI));
        }

        /// <summary>
        /// customUI loadImage: object LoadImage(string imageId).
        /// </summary>
        internal static RibbonMethodInfo RibbonLoadImageMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(object), "imageId", typeof(string));
        }

        /// <summary>
        /// A control callback: object Get...(IRibbonControl control), also used for onAction of a button.
        /// </summary>
        internal static RibbonMethodInfo GetValueMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(object), "control", typeof(IRibbonControl));
        }

        /// <summary>
        /// A list item callback: object GetItem...(IRibbonControl control, int index).
        /// </summary>
        internal static RibbonMethodInfo GetItemValueMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(object),
                "control", typeof(IRibbonControl), "index", typeof(int));
        }

        /// <summary>
        /// onAction of a toggle button or check box: void OnAction(IRibbonControl control, bool pressed).
        /// </summary>
        internal static RibbonMethodInfo CheckBoxActionMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(void),
                "control", typeof(IRibbonControl), "pressed", typeof(bool));
        }

        /// <summary>
        /// onAction of a drop-down or gallery: void OnAction(IRibbonControl control, string selectedId, int selectedIndex).
        /// </summary>
        internal static RibbonMethodInfo ItemSelectedMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(void),
                "control", typeof(IRibbonControl), "selectedId", typeof(string), "selectedIndex", typeof(int));
        }

        /// <summary>
        /// onChange of an edit box: void OnChange(IRibbonControl control, string text).
        /// </summary>
        internal static RibbonMethodInfo TextChangedMethod(RibbonExtension manager, string name, RibbonComponentCallback callback)
        {
            return new RibbonMethodInfo(manager, name, callback, false, typeof(void),
                "control", typeof(IRibbonControl), "text", typeof(string));
        }

        #endregion

        internal static TResult GetParameter<TResult>(object[] args, int index)
        {
            return RibbonExtension.GetParameter<TResult>(args, index);
        }

        #region MethodInfo members

        public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, CultureInfo culture)
        {
            object result = _manager.Invoke(_callback, parameters);
            if (_isLoad)
            {
                _manager.OfficeRibbon.RaiseLoadEvent(_manager);
            }
            return result;
        }

        public override string Name
        {
            get { return _name; }
        }

        public override Type ReturnType
        {
            get { return _returnType; }
        }

        public override ParameterInfo[] GetParameters()
        {
            return (ParameterInfo[])_parameters.Clone();
        }

        public override Type DeclaringType
        {
            get { return typeof(RibbonExtension); }
        }

        public override Type ReflectedType
        {
            get { return typeof(RibbonExtension); }
        }

        public override MethodAttributes Attributes
        {
            get { return MethodAttributes.Public; }
        }

        public override MethodImplAttributes GetMethodImplementationFlags()
        {
            return MethodImplAttributes.Managed;
        }

        public override MethodInfo GetBaseDefinition()
        {
            return this;
        }

        public override ICustomAttributeProvider ReturnTypeCustomAttributes
        {
            get { return null; }
        }

        public override RuntimeMethodHandle MethodHandle
        {
            get { throw new NotSupportedException(); }
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            return new object[0];
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            return new object[0];
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// A parameter of a ribbon callback.
        /// </summary>
        private sealed class RibbonParameterInfo : ParameterInfo
        {
            internal RibbonParameterInfo(MemberInfo member, string name, Type type, int position)
            {
                MemberImpl = member;
                NameImpl = name;
                ClassImpl = type;
                PositionImpl = position;
            }
        }
    }
}
