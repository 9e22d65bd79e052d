using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///      Represents a complete primitive LANDALIA Roboter Sprache header. The content is not
    ///      broken down into items, it is one block of text.
    ///    </para>
    /// </summary>
    public class KRLSnippetModuleHeader : KRLModuleHeader
    {
        private string text;

        public KRLSnippetModuleHeader(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Replaces the generated &amp;ACCESS text entirely, so the flags, release, comment, user
        /// and parameters of the base header are not used. There is no setter, so the text is fixed
        /// after construction.
        /// </summary>
        public override string Text
        {
            get
            {
                if (text != null)
                {
                    return text;
                }
                return String.Empty;
            }
        }
    }
}
