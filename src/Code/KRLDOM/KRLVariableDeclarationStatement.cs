/*
 * Represents a variable declaration in a statement list, with a name, a type reference and an
 * optional initial value expression. The type can be given as a type string, a CLR Type or a ready
 * reference; strings go through KRLTypeReference parsing, so a name ending in a bracket suffix
 * becomes an array reference. The parameterless constructor leaves all three values null.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a data variable declaration statement.
    ///    </para>
    /// </summary>
    public class KRLVariableDeclarationStatement : KRLStatement
    {
        private string name;
        private KRLExpression init;
        private KRLTypeReference type;

        public KRLVariableDeclarationStatement()
        {
        }

        public KRLVariableDeclarationStatement(string type, string name, KRLExpression initExpression)
        {
            // A null or empty type string throws ArgumentException here, before the name is
            // stored.
            this.Type = new KRLTypeReference(type);
            this.Name = name;
            this.InitExpression = initExpression;
        }

        public KRLVariableDeclarationStatement(Type type, string name, KRLExpression initExpression)
        {
            // A CLR array type gives a reference whose rank comes from the array and whose element
            // type is converted recursively.
            this.Type = new KRLTypeReference(type);
            this.Name = name;
            this.InitExpression = initExpression;
        }

        public KRLVariableDeclarationStatement(KRLTypeReference type, string name)
        {
            // The passed reference itself is stored, so later changes to that object show through
            // this statement.
            this.Type = type;
            this.Name = name;
        }

        public KRLVariableDeclarationStatement(string type, string name)
        {
            this.Type = new KRLTypeReference(type);
            this.Name = name;
        }

        public KRLVariableDeclarationStatement(Type type, string name)
        {
            this.Type = new KRLTypeReference(type);
            this.Name = name;
        }

        public KRLVariableDeclarationStatement(KRLTypeReference type, string name, KRLExpression initExpression)
        {
            this.Type = type;
            this.Name = name;
            this.InitExpression = initExpression;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }

        }

        public KRLExpression InitExpression
        {
            get
            {
                return init;
            }
            set
            {
                init = value;
            }

        }

        public KRLTypeReference Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }

        }

    }

}
