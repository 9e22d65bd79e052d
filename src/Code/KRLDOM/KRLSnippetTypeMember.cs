/*
 * Carries one type member as unparsed text, with a flag telling whether it belongs to the data
 * part; unlike the other members shown, this flag can be changed after construction.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM {

    /// <summary>
    ///    <para>
    ///      Represents a complete LANDALIA Roboter Sprache type member.
    ///    </para>
    /// </summary>
    public class KRLSnippetTypeMember : KRLTypeMember 
    {
        private string text;
        private bool isDataMember;
       
        /// <summary>
        /// Creates a member without text; Text then reads as an empty string.
        /// </summary>
        public KRLSnippetTypeMember(bool isDataMember) { 
            this.isDataMember = isDataMember;
        }

        public KRLSnippetTypeMember(string text, bool isDataMember) : this (isDataMember)
        { 
            this.text = text;
        }

        public string Text { 
            get {
                // Null text reads back as an empty string.
                if (text != null) { 
                    return text;
                }
                return String.Empty;
            }
            set {
                text = value;
            }
        }

        public override bool IsDataMember { 
            get {
                return isDataMember;
            }

            set { 
                isDataMember = value;
            }
        }
    }
}
