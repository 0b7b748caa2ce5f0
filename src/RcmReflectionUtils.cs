using System;
using System.Linq;
using System.Linq.Expressions;

namespace RcmCommonUtils
{
    /// <summary>
    /// Consists of reflection utils.
    /// </summary>
    public class RcmReflectionUtils
    {
        /// <summary>
        /// Gets the name of property from expression.
        /// </summary>
        /// <typeparam name="T">The property type.</typeparam>
        /// <param name="expression">The expression.</param>
        /// <returns>The property name.</returns>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            // The cast throws InvalidCastException unless the lambda body is a plain member access
            // such as () => this.Name.
            var memberExpression = (MemberExpression)expression.Body;
            return memberExpression.Member.Name;
        }
    }
}
