/*
 * Displays large counts in a short form: when text is set, the string is parsed as a whole number,
 * and values of 1000 or more are divided down to two decimals with a K, M or B suffix, while
 * smaller values keep the string exactly as given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快捷使用方法，同PrefixLabel
/// 可以通过设置text实现数字转换颜色
/// 继承自text，用text代替。
/// 使用时直接使用类名为Text的组件即可显示转换后的数字
/// </summary>
[AddComponentMenu("UI/NumText")]
public class NumText : Text
{
    public override string text
    {
        get
        {
            return m_Text;
        }
        set
        {
            // Clearing text that is already empty returns without marking vertices dirty, so no
            // redundant rebuild is queued.
            if (String.IsNullOrEmpty(value))
            {
                if (String.IsNullOrEmpty(m_Text))
                    return;
                m_Text = string.Empty;
                SetVerticesDirty();
            }
            else if (m_Text != value)
            {
                long num = UtilTools.LongParse(value, 0);
                if (num < 1000)
                {
                    m_Text = value;
                }
                else if (num >= 1000 && num < 1000000)
                {
                    // Example: 2500 becomes 2.5 and shows as "2.50K"; 1234567 becomes 1.234567 and
                    // shows as "1.23M".
                    m_Text = UtilTools.StringBuilder(
                        (num / 1000.00f).ToString("0.00"),
                        "K"
                        );
                }
                else if (num >= 1000000 && num < 1000000000)
                {
                    m_Text = UtilTools.StringBuilder(
                        (num / 1000000.00f).ToString("0.00"),
                        "M"
                        );
                }
                else if (num >= 1000000000)
                {
                    m_Text = UtilTools.StringBuilder(
                       (num / 1000000000.00f).ToString("0.00"),
                       "B"
                       );
                }
                // Both vertices and layout are marked dirty because the shortened string can
                // change the rendered width.
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
