/*
 * Keeps a whole module as raw text instead of broken-down members, together with a flag telling
 * whether it has a data part.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///      Represents a complete LANDALIA Roboter Sprache module.
    ///    </para>
    /// </summary>
    public class KRLSnippetModule : KRLModule
    {
        private string text;

        /// <summary>
        /// The two-argument form marks the module as having no data part.
        /// </summary>
        public KRLSnippetModule(string name, string text)
            :
            this(name, text, false)
        {
        }

        public KRLSnippetModule(string name, string text, bool hasData)
            :
            base(name)
        {
            this.text = text;
            this.HasData = hasData;

        }

        public string Text
        {
            get
            {
                // Null text reads back as an empty string, so callers never get null here.
                if (text != null)
                {
                    return text;
                }
                return String.Empty;
            }
            set
            {
                text = value;
            }
        }
    }
}
