/*
 * Keeps one static, indented log buffer. A caller reserves it with TryObtainLog, which resets the
 * text and indent, then writes with Log and frees it with ReleaseLog. The text stays readable
 * through GetLog after release.
 */
using System;
using System.Linq;
using System.Text;

namespace MetroidRando
{
    static class RandoLog
    {
        private static StringBuilder logText = new StringBuilder();
        private static string indentString = String.Empty;

        public static bool InUse
        {
            get;
            private set;
        }

        public static int Indent { get; set; }

        /// <summary>
        /// Returns false while already held, leaving the current text untouched.
        /// </summary>
        public static bool TryObtainLog()
        {
            if (InUse)
            {
                return false;
            }

            // obtain lock
            InUse = true;
            Indent = 0;
            SetIndentString();
            logText = new StringBuilder();
            return true;
        }

        public static void ReleaseLog()
        {
            InUse = false;
        }

        public static void Log(string text)
        {
            logText.Append(indentString);
            logText.AppendLine(text);
        }

        public static int IncreaseIndent()
        {
            Indent++;
            SetIndentString();
            return Indent;
        }

        /// <summary>
        /// Calls must pair with IncreaseIndent, because a negative Indent makes the string
        /// constructor in SetIndentString throw.
        /// </summary>
        public static int DecreaseIndent()
        {
            Indent--;
            SetIndentString();
            return Indent;
        }

        /// <summary>
        /// Four spaces per level, so Indent 2 gives eight spaces.
        /// </summary>
        private static void SetIndentString()
        {
            indentString = new string(' ', Indent * 4);
        }

        public static string GetLog()
        {
            return logText.ToString();
        }
    }
}
