/*
 * Uses reflection to find the first public property of an object that is null or, for string
 * properties, empty. ValidateRequired walks every property of the static type T, while
 * ValidateProperties checks only the named ones. Both stop at the first failure, return false and
 * set a bracketed message naming that property. On success, errorMessage is left empty.
 */
using System.Reflection;

namespace WebApi.Helpers
{
    public class ValidationHelper
    {

        /// <summary>
        /// 验证对象所有属性是否为空
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">要验证的对象</param>
        /// <param name="errorMessage">返回的错误信息</param>
        /// <returns>验证是否通过</returns>
        public static bool ValidateRequired<T>(T obj, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (obj == null)
            {
                errorMessage = "对象不能为空";
                return false;
            }

            // 获取对象的所有公共属性
            PropertyInfo[] properties = typeof(T).GetProperties();

            // Properties come from typeof(T), not the runtime type, so a derived object passed as
            // its base type has only the base properties checked. Value-type properties such as
            // int box to a non-null value, so 0 passes.
            foreach (PropertyInfo property in properties)
            {
                // 获取属性的值
                object value = property.GetValue(obj);

                // 检查值是否为null或空
                if (value == null)
                {
                    errorMessage = $"【{property.Name}不能为空】";
                    return false;
                }

                // 对于字符串类型的属性，额外检查是否为空字符串
                if (property.PropertyType == typeof(string) && string.IsNullOrEmpty((string)value))
                {
                    errorMessage = $"【{property.Name}不能为空】";
                    return false;
                }

                if (property.PropertyType == typeof(object) && value == null)
                {
                    errorMessage = $"【{property.Name}不能为空】";
                    return false;
                }
            }

            // Whitespace-only strings such as " " pass, because only null and empty are rejected.
            return true;
        }

        /// <summary>
        /// 验证对象指定属性是否为空
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">要验证的对象</param>
        /// <param name="propertyNames">要验证的属性名称</param>
        /// <param name="errorMessage">返回的错误信息</param>
        /// <returns>验证是否通过</returns>
        public static bool ValidateProperties<T>(T obj, string[] propertyNames, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (obj == null)
            {
                errorMessage = "对象不能为空";
                return false;
            }

            // A null array throws here; an empty array checks nothing and returns true.
            foreach (string propertyName in propertyNames)
            {
                // GetProperty matches public properties by exact, case-sensitive name. An unknown
                // or misspelled name returns null and is skipped, so it counts as passing.
                PropertyInfo property = typeof(T).GetProperty(propertyName);

                if (property == null)
                {
                    continue;
                }
                object value = property.GetValue(obj);

                if (value == null)
                {
                    errorMessage = $"【{propertyName}不能为空】";
                    return false;
                }

                if (property.PropertyType == typeof(string) && string.IsNullOrEmpty((string)value))
                {
                    errorMessage = $"【{propertyName}不能为空】";
                    return false;
                }
            }

            return true;
        }
    }
}
