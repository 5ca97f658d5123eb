/*
 * Tells whether the UI culture is Chinese; Awake stores the latest awoken instance in the static
 * field that callers read.
 */
using System.Globalization;
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 本地化：系统语言是中文时显示中文
    /// </summary>
    public class LocalizationManager : MonoBehaviour
    {
        public static LocalizationManager instance;

        void Awake()
        {
            instance = this;
        }

        public bool IsChinese()
        {
            // Only the two-letter language is compared, so zh-CN and zh-TW both count as Chinese.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh";
        }
    }
}
