using System;
using System.Collections.Generic;

namespace C2Common.Multimethods
{
    /// <summary>
    /// A method taking one derived type of TBase, called for objects of exactly that type.
    /// </summary>
    public abstract class CMethodPtrBase<TBase>
    {
        public abstract Type ArgumentType { get; }

        public abstract void Invoke(TBase argument);
    }

    public class CMethodPtr<TDerived, TBase> : CMethodPtrBase<TBase> where TDerived : TBase
    {
        private readonly Action<TDerived> m_method;

        public CMethodPtr(Action<TDerived> method)
        {
            m_method = method;
        }

        public override Type ArgumentType
        {
            get { return typeof(TDerived); }
        }

        public override void Invoke(TBase argument)
        {
            m_method((TDerived)argument);
        }
    }

    /// <summary>
    /// Dispatches an object of TBase to the method registered for its exact runtime type.
    /// </summary>
    public class CMethodsContainer<TBase>
    {
        private readonly Dictionary<Type, CMethodPtrBase<TBase>> m_methods = new Dictionary<Type, CMethodPtrBase<TBase>>();

        public void Add(CMethodPtrBase<TBase> method)
        {
            m_methods[method.ArgumentType] = method;
        }

        /// <summary>
        /// False when no method is registered for the argument's type (or it is null).
        /// </summary>
        public bool Invoke(TBase argument)
        {
            CMethodPtrBase<TBase> method;
            if (argument == null || !m_methods.TryGetValue(argument.GetType(), out method))
            {
                return false;
            }
            method.Invoke(argument);
            return true;
        }
    }
}
