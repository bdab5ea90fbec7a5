/*
 * Null tests that also call Equals(null), so destroyed Unity objects count as null while a
 * reference remains.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace PririTo
{
    /// <summary>
    /// 帮助方法类
    /// </summary>
    public class UnityUtils
    {
        public static bool NotNull(object obj)
        {
            return obj != null && !obj.Equals(null); 
        }
        public static bool IsNull(object obj)
        {
            return obj == null || obj.Equals(null);
        }
    }
}
