using System.Collections;
using System.Text;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       A class to store the &amp;ACCESS. attributes of a KRL module. Some attributes are only
    ///       settable for predefined module, you can't set this and the remaining attributes will
    ///       will be ignored.
    ///    </para>
    /// </summary>
    public class KRLModuleHeader : KRLObject
    {
        /// <summary>
        /// One &amp;PARAM entry, written out as "key = value" in insertion order, duplicates
        /// included.
        /// </summary>
        public struct Param
        {
            public string Key;
            public string Value;
            public Param(string key, string val)
            {
                this.Key = key;
                this.Value = val;
            }
        }

        /// <summary>
        /// sonCounter, oldParent, parent, readable, error and changed have no setters, and nothing
        /// in this class assigns them, so they keep their initial values here.
        /// </summary>
        private int sonCounter;
        private bool predefined = false;
        private bool oldParent = false;
        private bool parent = false;
        private bool visible = true;
        private bool readable = true;
        private bool error = false;
        private bool changed = false;
        private string userName;
        private string comment;
        private int rel;

        /// <summary>
        /// Holds boxed Param values. Text casts every element to Param, so adding any other object
        /// through Parameters makes reading Text throw InvalidCastException.
        /// </summary>
        private ArrayList parameters = new ArrayList();

        public KRLModuleHeader()
        {
        }

        /// <summary>
        /// Only visibility changes. Readable stays true and the other flags stay false.
        /// </summary>
        public KRLModuleHeader(bool visible)
        {
            this.visible = visible;
        }

        public KRLModuleHeader(string user, string comment, bool visible)
        {
            this.userName = user;
            this.comment = comment;
            this.visible = visible;
        }

        private string AccessLine
        {
            get
            {
                // The flag letters are written in a fixed order: A, R, V, E, $, P, O, then the son
                // counter as digits. With the defaults only readable and visible are true, which
                // gives "RV". A son counter of 13 would give "RV13".
                StringBuilder result = new StringBuilder(10);
                if (changed) result.Append('A');
                if (readable) result.Append('R');
                if (visible) result.Append('V');
                if (error) result.Append('E');
                if (predefined) result.Append('$');
                if (parent) result.Append('P');
                if (oldParent) result.Append('O');
                // Zero, the initial value, adds nothing.
                if (sonCounter > 0) result.Append(sonCounter.ToString());
                return result.ToString();
            }
        }

        // public methods

        /// <summary>
        /// SonCounter is a readonly attribute. It shows the number of modules, that
        /// this parent is keeping track of during a DELETE operation. This tracking
        /// attribute is part of the $ACCESS. line, e.g. VR13.
        /// </summary>
        public int SonCounter
        {
            get
            {
                return sonCounter;
            }

        }

        /// <summary>
        /// If true, the file will be compiled and written to a separate .sub file as
        /// a predefined module. This attribute is not user settable.
        /// </summary>
        public bool Predefined
        {
            get
            {
                return predefined;
            }
            set
            {
                predefined = value;
            }

        }

        /// <summary>
        /// If true, the module is marked as being the owner of submodules.
        /// This attribute is not user settable.
        /// </summary>
        public bool OldParent
        {
            get
            {
                return oldParent;
            }

        }

        /// <summary>
        /// If true, the module is marked as being the owner of submodules.
        /// This attribute is not user settable.
        /// </summary>
        public bool Parent
        {
            get
            {
                return parent;
            }

        }

        /// <summary>
        /// If true, this module can see other modules.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }

        }

        /// <summary>
        /// If true, no other module can see this module. This attribute is only
        /// settable for predefined modules.
        /// </summary>
        public bool Readable
        {
            get
            {
                return readable;
            }

        }

        /// <summary>
        /// If true, an error occured. This attribute is not user settable.
        /// </summary>
        public bool Error
        {
            get
            {
                return error;
            }

        }

        /// <summary>
        /// If true, the module was changed using the calulator. This attribute is not
        /// user settable. Once set you need to restart the controller to reset the
        /// $ACCESS. line.
        /// </summary>
        public bool Changed
        {
            get
            {
                return changed;
            }

        }

        /// <summary>
        /// This attribute can be used to store the user name of the person that wrote
        /// this module.
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }

        }

        /// <summary>
        /// This attribute can be used to a comment for this module.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }

        }

        /// <summary>
        /// This property returns the complete &amp;ACCESS. line.
        /// </summary>
        public virtual string Text
        {
            get
            {
                // Every line ends with CR LF. The ACCESS line is always written; the other lines
                // only when they carry a value.
                StringBuilder result = new StringBuilder(100);
                // Keyword names come from the enum's ToString, so renaming an enum member changes
                // the written text.
                result.AppendFormat("&{0} {1}\r\n", Keywords.ACCESS.ToString(), AccessLine);
                // A zero or negative release is omitted. For a default header with Release 2 the
                // text is "&ACCESS RV\r\n&REL 2\r\n".
                if (Release > 0)
                {
                    result.AppendFormat("&{0} {1}\r\n", Keywords.REL.ToString(), Release);
                }

                // Null and empty strings are both skipped, here and for the user name.
                if (Comment != null && Comment.Length > 0)
                {
                    result.AppendFormat("&{0} {1}\r\n", Keywords.COMMENT.ToString(), Comment);
                }

                if (UserName != null && UserName.Length > 0)
                {
                    result.AppendFormat("&{0} {1}\r\n", Keywords.USER.ToString(), UserName);
                }

                // Each parameter becomes "&PARAM key = value", and duplicate keys are all written.
                foreach (Param p in parameters)
                {
                    result.AppendFormat("&{0} {1} = {2}\r\n", 
                        Keywords.PARAM.ToString(), p.Key, p.Value);
                }

                return result.ToString();
            }
        }

        public int Release
        {
            get
            {
                return rel;
            }
            set
            {
                rel = value;
            }

        }

        /// <summary>
        /// Returns the live list, so additions made here appear in Text.
        /// </summary>
        public ArrayList Parameters
        {
            get
            {
                return parameters;
            }
        }

        /// <summary>
        /// Appends without checking for an existing key.
        /// </summary>
        public void AddParam(string key, string val)
        {
            parameters.Add(new Param(key, val));
        }

        /// <devdoc>
        /// KRL file access Keywords.
        /// </devdoc>
        private enum Keywords
        {
            ACCESS,
            REL,
            COMMENT,
            USER,
            PARAM,
        }
    }
}
