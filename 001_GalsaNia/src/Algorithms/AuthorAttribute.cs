using System;

namespace Algorithms
{
    /// <summary>
    /// Names the author of a type. It only records the name and has no behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class AuthorAttribute : Attribute
    {
        private readonly string _name;

        public AuthorAttribute(string name)
        {
            _name = name;
        }
    }
}
