using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       LANDALIA Roboter Sprache is organized in modules.
    ///       A class to store the properties a module object. Since KRL is not an object oriented language
    ///       this class derives from KRLTypeDeclaration.
    ///    </para>
    /// </summary>
    public class KRLModule : KRLTypeDeclaration
    {
        /// <summary>
        /// Header is never null after construction unless a null header is passed in or assigned
        /// later.
        /// </summary>
        private KRLModuleHeader header;
        private SourceTypes sourceType;
        private bool hasData;

        /// <summary>
        /// Shorter constructors fall back to SourceTypes.None and a fresh default header.
        /// </summary>
        public KRLModule(string name)
            :
            this(name, SourceTypes.None, new KRLModuleHeader())
        {
        }

        public KRLModule(string name, SourceTypes type)
            :
            this(name, type, new KRLModuleHeader())
        {
        }

        public KRLModule(string name, SourceTypes type, KRLModuleHeader header)
        {
            // Writes the protected field directly. The base constructors have already set it to an
            // empty string and created the member collection.
            this.name = name;
            this.header = header;
            this.sourceType = type;
        }

        public KRLModuleHeader Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        public SourceTypes SourceType
        {
            get
            {
                return sourceType;
            }
            set
            {
                sourceType = value;
            }
        }

        public bool HasData
        {
            get
            {
                return hasData;
            }
            set
            {
                hasData = value;
            }

        }

        public override bool IsDataMember
        {
            get
            {
                // modules are not data members in KRL
                return false;
            }
            set
            {
                // IsDataMember is fixed to false for modules, so assigning it always throws.
                throw new NotSupportedException("IsDataMember can't be set for a KRLModule");
            }
        }
    }
}
