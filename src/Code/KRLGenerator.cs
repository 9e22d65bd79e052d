/*
 * Turns a KRL code model into text on two outputs, a data writer and a source writer, with the
 * language-specific pieces left to a derived class through the abstract Generate and output
 * methods. The public GenerateCodeFrom methods wrap the caller's writers in IndentedTextWriter
 * instances, install options, run a tree walk and clear that state again in finally blocks. A
 * module is walked as header, start, nested types, snippet members, variables, methods and end.
 * The currentMember field is set before each member is written, and CurrentOutput uses it to
 * choose between the data and the source writer. GenerateExpression and GenerateStatement pick a
 * handler by node type, while the Output helpers write the separators, operators, directions and
 * array brackets that all generators share.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.CodeDom.Compiler;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    /// <para>Generates code using a specified CodeDOM tree and code generation
    /// options.</para>
    /// </summary>
    /// <remarks>
    /// <para>The main entry point used to generate code. Call one of the
    /// GenerateCodeFrom methods. This is not intended for use by third-party
    /// developers but rather implemented by the various types that respond to
    /// specific languages.</para>
    /// </remarks>
    public abstract class KRLGenerator
    {
        /// <summary>
        /// Indented wrapper around the caller's data writer. It is set only while a
        /// GenerateCodeFrom call is running and is cleared by the call that created it.
        /// </summary>
        private IndentedTextWriter outputData;
        /// <summary>
        /// Indented wrapper around the caller's source writer. It follows the same lifetime as
        /// outputData, except that GenerateCodeFromExpression swaps it for its own writer and puts
        /// the old one back afterwards.
        /// </summary>
        private IndentedTextWriter outputSource;
        /// <summary>
        /// Member now being written. CurrentOutput reads it to route text, so the walk methods set
        /// it before writing anything for a member, including blank lines and comments.
        /// </summary>
        private KRLTypeMember currentMember;
        /// <summary>
        /// Type declaration now being walked, read by the IsCurrentModule, IsCurrentEnum and
        /// IsCurrentStruct tests.
        /// </summary>
        private KRLTypeDeclaration currentType;
        /// <summary>
        /// Options of the running call. Each public entry point either replaces it and restores it
        /// in its finally block, or leaves it unchanged.
        /// </summary>
        private KRLGeneratorOptions options;

        /// <summary>
        /// Language-specific hooks that a concrete generator must supply. The dispatch and walk
        /// methods below call them for each node kind.
        /// </summary>
        protected abstract string GetTypeOutput(KRLTypeReference typeRef);
        protected abstract void GenerateSnippetMember(KRLSnippetTypeMember e);
        protected abstract void GenerateVariable(KRLMemberVariable e);
        protected abstract void GenerateComment(KRLComment e);
        protected abstract void GenerateMethod(KRLMemberMethod e, KRLTypeDeclaration c);
        protected abstract void GenerateModuleStart(KRLModule e);
        protected abstract void GenerateModuleEnd(KRLModule e);
        protected abstract void GenerateTypeStart(KRLSimpleTypeDeclaration e);
        protected abstract void GenerateTypeEnd(KRLSimpleTypeDeclaration e);
        protected abstract string CreateValidIdentifier(string value);
        protected abstract void GenerateAssignStatement(KRLAssignStatement e);
        protected abstract void GenerateCodeMethodReturnStatement(KRLCodeMethodReturnStatement stm);
        protected abstract void GenerateFoldStatement(KRLFoldStatement stm);
        protected abstract void GenerateConditionStatement(KRLConditionStatement stm);
        protected abstract void GenerateExpressionStatement(KRLExpressionStatement stm);
        protected abstract void GenerateGotoStatement(KRLGotoStatement stm);
        protected abstract void GenerateIterationStatement(KRLIterationStatement stm);
        protected abstract void GenerateLabelStatement(KRLLabelStatement stm);
        protected abstract void GenerateMethodReturnStatement(KRLMethodReturnStatement stm);
        protected abstract void GenerateSwitchStatement(KRLSwitchStatement stm);
        protected abstract void GenerateCaseStatement(KRLCaseStatement stm);
        protected abstract void GenerateVariableDeclarationStatement(KRLVariableDeclarationStatement stm);
        protected abstract void GenerateArgumentRefereneExpression(KRLArgumentRefereneExpression e);
        protected abstract void GenerateArrayIndexerExpression(KRLArrayIndexerExpression e);
        protected abstract void GenerateBinaryOperatorExpression(KRLBinaryOperatorExpression e);
        protected abstract void GenerateUnaryOperatorExpression(KRLUnaryOperatorExpression e);
        protected abstract void GenerateMethodInvokeExpression(KRLMethodInvokeExpression e);
        protected abstract void GenerateMethodReferenceExpression(KRLMethodReferenceExpression e);
        protected abstract void GenerateSnippetExpression(KRLSnippetExpression e);
        protected abstract void GenerateTypeReferenceExpression(KRLTypeReferenceExpression e);
        protected abstract void GenerateVariableRefereneExpression(KRLVariableRefereneExpression e);
        /// <summary>
        /// Used by GeneratePrimitiveExpression to turn a string value into a quoted literal.
        /// </summary>
        protected abstract string QuoteSnippetString(string value);

        /// <summary>
        /// An internal constructor means that only types in this assembly can derive from the
        /// generator.
        /// </summary>
        internal KRLGenerator()
        {
        }

        protected TextWriter OutputData
        {
            get { return outputData; }
        }

        protected TextWriter OutputSource 
        {
            get { return outputSource; }
        }

        /// <summary>
        /// A member whose IsDataMember is true sends its text to the data writer. Everything else,
        /// including writing with no current member (as in GenerateCodeFromExpression), goes to the
        /// source writer.
        /// </summary>
        protected TextWriter CurrentOutput 
        {
            get 
            {
                if(currentMember != null && currentMember.IsDataMember) 
                {
                    return outputData;
                }
                else
                {
                    return outputSource;
                }
            }
        }

        protected KRLGeneratorOptions Options 
        {
            get { return options; }
        }

        protected KRLTypeMember CurrentMember 
        {
            get { return currentMember; }
        }

        /// <summary>
        /// Returns a fixed placeholder when no member is being written, so the value is never null.
        /// </summary>
        protected string CurrentMemberName 
        {
            get 
            {
                if(currentMember != null) 
                {
                    return currentMember.Name;
                }
                return "<% unknown %>";
            }
        }

        protected string CurrentTypeName 
        {
            get 
            {
                if(currentType != null) 
                {
                    return currentType.Name;
                }
                return "<% unknown %>";
            }
        }

        /// <summary>
        /// Reads the data writer's level first because the setter keeps both writers at the same
        /// level. The result is -1 only when neither writer exists.
        /// </summary>
        protected int Indent 
        {
            get 
            {
                if( outputData != null) 
                {
                    return outputData.Indent;
                }
                if( outputSource != null) 
                {
                    return outputSource.Indent;
                }
                return -1;
            }
            // Sets the level on every writer that exists, so data and source output stay indented
            // alike. GenerateStatements uses this to step in and out around a block.
            set 
            {
                if( outputData != null)
                {
                    outputData.Indent = value;
                }
                if( outputSource != null)
                {
                    outputSource.Indent = value;
                }
            }
        }

        /// <summary>
        /// False when no type is being walked. The same holds for the enum and struct tests below.
        /// </summary>
        protected bool IsCurrentModule 
        {
            get { return currentType != null && currentType.IsModule; }
        }

        protected bool IsCurrentEnum 
        {
            get { return currentType != null && currentType.IsEnum; }
        }

        protected bool IsCurrentStruct 
        {
            get { return currentType != null && currentType.IsStruct; }
        }

        /// <summary>
        /// The base implementation writes nothing.
        /// </summary>
        public virtual void GenerateCodeFromApplication(KRLApplication e, KRLGeneratorOptions o)
        {
        }
        
        /// <summary>
        /// Sets up writers and options, writes one module, then tears down only the state this call
        /// created.
        /// </summary>
        public virtual void GenerateCodeFromModule(KRLModule e, TextWriter dataW, TextWriter sourceW, KRLGeneratorOptions o) 
        {
            bool setO = false;
            bool setS = false;

            // A call made while generation is already running must pass the same writer objects
            // that the current wrappers hold (reference comparison), as GenerateNestedTypes does.
            // Passing different writers throws.
            if( outputData != null && (dataW != outputData.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputDataWriter");
            }
            if( outputSource != null && (sourceW != outputSource.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputSourceWriter");
            }
            
            // A null options argument gets default options, whose IndentString is used for both
            // wrappers.
            if(o == null)
            {
                options = new KRLGeneratorOptions();
            }
            else 
            {
                options = o;
            }

            // The setO and setS flags record which wrappers this call owns, so that the finally
            // block clears only those and leaves an outer call's wrappers in place.
            if ( outputData == null) 
            {
                setO = true;
                outputData = new IndentedTextWriter(dataW, options.IndentString);
            }
            if( outputSource == null) 
            {
                setS = true;
                outputSource = new IndentedTextWriter(sourceW, options.IndentString);
            }
            // A snippet module is written as raw text, and any other module goes through the full
            // member walk.
            try 
            {
                if(e is KRLSnippetModule) 
                {
                    GenerateSnippetModule((KRLSnippetModule)e);
                } 
                else 
                {
                    GenerateModule(e);
                }
            }
            finally 
            {
                // The finally block runs even when generation throws, so a later call does not see
                // stale wrappers from this one.
                if (setO) 
                {
                    outputData = null;
                }
                if (setS) 
                {
                    outputSource = null;
                }
                // Options are cleared here rather than restored to an earlier value.
                options = null;
            }
        }

        /// <summary>
        /// Writes one simple type (struct or enum) and is also re-entered from GenerateNestedTypes
        /// while a module is being written.
        /// </summary>
        public virtual void GenerateCodeFromType(KRLSimpleTypeDeclaration e, TextWriter dataW, TextWriter sourceW, KRLGeneratorOptions o) 
        {
            bool setO = false;
            bool setS = false;
            // The caller's options are saved so a nested call can hand back the module's options
            // when it returns.
            KRLGeneratorOptions previousOptions = options;

            if( outputData != null && (dataW != outputData.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputDataWriter");
            }
            if( outputSource != null && (sourceW != outputSource.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputSourceWriter");
            }
            
            if(o == null) 
            {
                options = new KRLGeneratorOptions();
            } 
            else 
            {
                options = o;
            }

            if ( outputData == null) 
            {
                setO = true;
                outputData = new IndentedTextWriter(dataW, options.IndentString);
            }
            if( outputSource == null) 
            {
                setS = true;
                outputSource = new IndentedTextWriter(sourceW, options.IndentString);
            }
            try 
            {
                GenerateSimpleType(e);
            }
            finally 
            {
                if (setO) 
                {
                    outputData = null;
                }
                if (setS) 
                {
                    outputSource = null;
                }
                // Restores the options of the enclosing call, or null when this call was the
                // outermost one.
                options = previousOptions;
            }
        }

        /// <summary>
        /// Writes one expression to a single writer. It swaps outputSource and currentMember for
        /// the duration and restores both even on error.
        /// </summary>
        public virtual void GenerateCodeFromExpression(KRLExpression e, TextWriter w, KRLGeneratorOptions o) 
        {
            IndentedTextWriter previousSource = outputSource;
            KRLTypeMember previousMember = currentMember;
            // An IndentedTextWriter passed in is used directly, so its current indent level
            // carries into the output. Any other writer is wrapped.
            outputSource = w as IndentedTextWriter;
            if (outputSource == null)
            {
                outputSource = new IndentedTextWriter(w, (o == null ? new KRLGeneratorOptions() : o).IndentString);
            }
            // A null current member makes CurrentOutput pick outputSource, which here is the
            // writer passed in.
            currentMember = null;
            try 
            {
                GenerateExpression(e);
            }
            finally 
            {
                outputSource = previousSource;
                currentMember = previousMember;
            }
        }
        
        /// <summary>
        /// Writes one statement. It reuses wrappers that already exist, provided the same writers
        /// are passed, and otherwise creates and later clears its own.
        /// </summary>
        public virtual void GenerateCodeFromStatement(KRLStatement e, TextWriter dataW, TextWriter sourceW, KRLGeneratorOptions o)
        {
            bool setO = false;
            bool setS = false;
            KRLGeneratorOptions previousOptions = options;
            KRLTypeMember previousMember = currentMember;

            if( outputData != null && (dataW != outputData.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputDataWriter");
            }
            if( outputSource != null && (sourceW != outputSource.InnerWriter)) 
            {
                throw new InvalidOperationException("CodeGenOutputSourceWriter");
            }
            // Default options are created at most once, and only when a wrapper has to be built.
            if ( outputData == null) 
            {
                setO = true;
                if (o == null) 
                {
                    o = new KRLGeneratorOptions();
                }
                outputData = new IndentedTextWriter(dataW, o.IndentString);
            }
            if( outputSource == null) 
            {
                setS = true;
                if (o == null) 
                {
                    o = new KRLGeneratorOptions();
                }
                outputSource = new IndentedTextWriter(sourceW, o.IndentString);
            }
            // Options are replaced only if this call built a wrapper. A nested call keeps the
            // options already in force.
            if (setO || setS)
            {
                options = o;
            }
            // Clearing the member sends output to the source writer unless a handler sets a data
            // member.
            currentMember = null;
			try 
			{
				GenerateStatement(e);
			}
			finally 
			{
                currentMember = previousMember;
				if (setO) 
				{
                    outputData = null;
                }
                if (setS) 
                {
                    outputSource = null;
                }
                options = previousOptions;
			}
        }

        /// <summary>
        /// Throws ArgumentException for any value IsValidIdentifier rejects, a null value included.
        /// </summary>
        public void ValidateIdentifier(string value)
        {
            if (!IsValidIdentifier(value))
            {
                throw new ArgumentException(string.Format("{0} is a KRL keyword", value), "value");
            }
        }

        /// <summary>
        /// Returns the input unchanged.
        /// </summary>
        public string CreateEscapedIdentifier(string value)
        {
            return value;
        }

        /// <summary>
        /// Accepts a non-null name that matches the identifier pattern and is not in the keyword
        /// table.
        /// </summary>
        public bool IsValidIdentifier(string value)
        {
            // The pattern allows a letter, underscore or dollar sign first and then letters,
            // digits, underscores or dollar signs, so "Tool_1" passes and "1Tool" fails. \z
            // anchors at the true end, which means a trailing newline fails. The keyword test uses
            // the uppercased name, so it ignores case.
            return value != null && Regex.IsMatch(value, @"^[A-Za-z_$][A-Za-z0-9_$]*\z")
                && !FixedStringLookup.Contains(KRLGeneratorImplementation.keywords, value.ToUpperInvariant(), false);
        }

        /// <summary>
        /// Writes the snippet text verbatim as one WriteLine to whichever writer the current member
        /// selects.
        /// </summary>
        protected virtual void GenerateSnippetModule(KRLSnippetModule e) 
        {
            CurrentOutput.WriteLine(e.Text);
        }
            
        /// <summary>
        /// The order of these steps is the order of the sections in the output. The header goes to
        /// both writers before the module start.
        /// </summary>
        protected virtual void GenerateModule(KRLModule e)
        {
            currentType = e;
            GenerateHeader(e.Header);
            GenerateModuleStart(e);
            // Writing a nested type sets currentType to that type, and GenerateNestedTypes
            // restores it after each one.
            GenerateNestedTypes(e);
            GenerateSnippetMembers(e);
            GenerateVariables(e);
            GenerateMethods(e);
            // currentType is set again so the end hook sees this module even if a member handler
            // changed it.
            currentType = e;
            GenerateModuleEnd(e);
        }

        /// <summary>
        /// Unlike a module, a simple type writes its variables before its snippet members and has
        /// no methods or nested types.
        /// </summary>
        protected virtual void GenerateSimpleType(KRLSimpleTypeDeclaration e)
        {
            currentType = e;
            // The type itself is the current member, so its start text is routed by the type's own
            // IsDataMember. Each variable then replaces the current member.
            currentMember = e;
            GenerateTypeStart(e);
            GenerateVariables(e);
            GenerateSnippetMembers(e);
            currentType = e;
            GenerateTypeEnd(e);
        }
        
        /// <summary>
        /// Only KRLMemberMethod members are written, in member order. Each gets an optional blank
        /// line, then its comments, then the method hook.
        /// </summary>
        private void GenerateMethods(KRLTypeDeclaration e)
        {
            foreach( KRLTypeMember kid in e.Members) 
            {
                if(kid is KRLMemberMethod) 
                {
                    // Set first so the blank line and comments land on the same writer as the
                    // method body.
                    currentMember = kid;
                    if (options.BlankLinesBetweenMembers)
                        CurrentOutput.WriteLine();
                    GenerateCommentStatements(currentMember.Comments);
                    KRLMemberMethod method = (KRLMemberMethod)kid;
                    GenerateMethod(method, e);
                }
            }
        }

        /// <summary>
        /// Raises the indent on both writers for the block and lowers it afterwards. If a statement
        /// throws, the decrement is skipped.
        /// </summary>
        protected void GenerateStatements(KRLStatementCollection statements) 
        {
            Indent++;
            foreach (KRLStatement current in statements)
            {
                GenerateStatement(current);
            }
            Indent--;
        }

        /// <summary>
        /// Writes each element assignment with no added indent and no separators; each item starts
        /// its own line.
        /// </summary>
        protected void GenerateElementAssignStatements(KRLArrayElementAssignStatementCollection statements) 
        {
            foreach (KRLArrayElementAssignStatement current in statements)
            {
                GenerateElementAssignStatement(current);
            }
        }
        

        protected virtual void GenerateCommentStatements(KRLCommentStatementCollection e) 
        {
            foreach (KRLCommentStatement comment in e) 
            {
                GenerateCommentStatement(comment);
            }
        }

        protected virtual void GenerateCommentStatement(KRLCommentStatement e) 
        {
            GenerateComment(e.Comment);
        }

        /// <summary>
        /// The leading WriteLine puts each assignment on a new line as "left=right" with no spaces,
        /// for example "A[1]=5".
        /// </summary>
        protected virtual void GenerateElementAssignStatement(KRLArrayElementAssignStatement stm) 
        {
            CurrentOutput.WriteLine();
            GenerateExpression(stm.Left);
            CurrentOutput.Write("=");
            GenerateExpression(stm.Right);
        }

        /// <summary>
        /// Delegates to OutputHeader, which writes to both writers.
        /// </summary>
        protected virtual void GenerateHeader(KRLModuleHeader e) 
        {
            OutputHeader(e);
        }

        /// <summary>
        /// <para>Generates code for nested types of the specified type.</para>
        /// </summary>
        private void GenerateNestedTypes(KRLTypeDeclaration e) 
        {
            // Members that are not simple types are skipped. Each nested type is written in the
            // order it appears.
            KRLSimpleTypeDeclaration kid;

            foreach (KRLTypeMember current in e.Members) 
            {
                kid = current as KRLSimpleTypeDeclaration;
                if (kid != null) 
                {
                    currentMember = current;
                    if (options.BlankLinesBetweenMembers)
                        CurrentOutput.WriteLine();
                    // Passing the inner writers of the current wrappers passes the writer check in
                    // GenerateCodeFromType and reuses the same wrappers and indent. That call also
                    // restores the module's options when it returns.
                    GenerateCodeFromType(kid, outputData.InnerWriter, outputSource.InnerWriter, options);
                    // GenerateSimpleType left currentType pointing at the nested type, so it is
                    // reset before the next member.
                    currentType = e;
                }
            }
        }
        
        /// <summary>
        /// <para>Generates code for all the snippet members in the specified type..</para>
        /// </summary>
        private void GenerateSnippetMembers(KRLTypeDeclaration e) 
        {
            KRLSnippetTypeMember s;

            foreach (KRLTypeMember current in e.Members) 
            {
                s = current as KRLSnippetTypeMember;
                if (s != null) 
                {
                    currentMember = current;
                    if (options.BlankLinesBetweenMembers)
                        CurrentOutput.WriteLine();
                    GenerateCommentStatements(currentMember.Comments);
                    GenerateSnippetMember(s);
                }
            }
        }

        /// <summary>
        /// Splits the snippet into lines and writes each one separately, so the indented writer
        /// indents every line. An empty text writes nothing.
        /// </summary>
        protected virtual void GenerateSnippetStatement(KRLSnippetStatement e)
        {
            StringReader reader = new StringReader(e.Text);
            // Peek returns -1 only at the end of the text, so a final line without a newline is
            // still written.
            while (reader.Peek() > -1) 
            {
                CurrentOutput.WriteLine(reader.ReadLine());
            }
        }

        /// <summary>
        /// <para>Generates code for all the variables in the specified KRLTypeDeclaration.</para>
        /// </summary>
        private void GenerateVariables(KRLTypeDeclaration e) 
        {
            // In a module each variable is written on its own, preceded by a blank line and
            // comments as the options ask. In any other type the variables form one
            // comma-separated run with no comments, such as "a, b, c".
            KRLMemberVariable v;
            bool first = true;

            foreach (KRLTypeMember current in e.Members) 
            {
                v = current as KRLMemberVariable;
                if (v != null) 
                {
                    currentMember = current;
                    // The separator goes before every variable except the first, so a struct with
                    // two fields writes "x, y" and a struct with no fields writes nothing.
                    if ( !IsCurrentModule && !first )
                        CurrentOutput.Write(", ");
                    first = false;
                    // currentMember is already set, so the blank line goes to the writer of this
                    // variable, whether data or source.
                    if ( IsCurrentModule && options.BlankLinesBetweenMembers )
                        CurrentOutput.WriteLine();
                    if ( IsCurrentModule )
                        GenerateCommentStatements(currentMember.Comments);
                    GenerateVariable(v);
                }
            }
        }

        /// <summary>
        /// <para>Generates code for the specified expression.</para>
        /// </summary>
        protected void GenerateExpression(KRLExpression e) 
        {
            // Null input throws ArgumentNullException before any text is written.
            if(e == null)
            {
                throw new ArgumentNullException("e", "Expression my not be null!");
            }
            // The first matching type test wins. If a class derives from one listed earlier, it is
            // handled by that earlier branch.
            if(e is KRLArgumentRefereneExpression) 
            {
                GenerateArgumentRefereneExpression((KRLArgumentRefereneExpression)e);
            }
            else if (e is KRLArrayIndexerExpression) 
            {
                GenerateArrayIndexerExpression((KRLArrayIndexerExpression)e);
            }
            else if(e is KRLBinaryOperatorExpression) 
            {
                GenerateBinaryOperatorExpression((KRLBinaryOperatorExpression)e);
            }
            else if(e is KRLUnaryOperatorExpression) 
            {
                GenerateUnaryOperatorExpression((KRLUnaryOperatorExpression)e);
            }
            else if(e is KRLMethodInvokeExpression) 
            {
                GenerateMethodInvokeExpression((KRLMethodInvokeExpression)e);
            }
            else if(e is KRLMethodReferenceExpression) 
            {
                GenerateMethodReferenceExpression((KRLMethodReferenceExpression)e);
            }
            else if(e is KRLParameterDeclarationExpression) 
            {
                GenerateParameterDeclarationExpression((KRLParameterDeclarationExpression)e);
            }
            else if(e is KRLPrimitiveExpression) 
            {
                GeneratePrimitiveExpression((KRLPrimitiveExpression)e);
            }
            else if(e is KRLSnippetExpression) 
            {
                GenerateSnippetExpression((KRLSnippetExpression)e);
            }
            else if(e is KRLTypeReferenceExpression) 
            {
                GenerateTypeReferenceExpression((KRLTypeReferenceExpression)e);
            }
            else if(e is KRLVariableRefereneExpression) 
            {
                GenerateVariableRefereneExpression((KRLVariableRefereneExpression)e);
            }
            else 
            {
                // Any expression class not listed here throws, and the message names its runtime
                // type.
                throw new ArgumentException(string.Format("Invalid element type: {0}", e.GetType().FullName),"e");
            }
        }

        /// <summary>
        /// <para>Generates code for the specified statement.</para>
        /// </summary>
        protected void GenerateStatement(KRLStatement stm) 
        {
            // Same dispatch scheme as GenerateExpression: null throws, the first matching type
            // wins, and an unlisted type throws ArgumentException.
            if(stm == null)
            {
				throw new ArgumentNullException("stm", "Statment my not be null!");
			}
            if(stm is KRLAssignStatement) 
            {
                GenerateAssignStatement((KRLAssignStatement)stm);
            }
            else if(stm is KRLCodeMethodReturnStatement) 
            {
                GenerateCodeMethodReturnStatement((KRLCodeMethodReturnStatement)stm);
            }
            else if(stm is KRLFoldStatement) 
            {
                GenerateFoldStatement((KRLFoldStatement)stm);
            }
            else if(stm is KRLCommentStatement) 
            {
                GenerateCommentStatement((KRLCommentStatement)stm);
            }
            else if(stm is KRLConditionStatement) 
            {
                GenerateConditionStatement((KRLConditionStatement)stm);
            }
            else if(stm is KRLExpressionStatement) 
            {
                GenerateExpressionStatement((KRLExpressionStatement)stm);
            }
            else if(stm is KRLGotoStatement) 
            {
                GenerateGotoStatement((KRLGotoStatement)stm);
            }
            else if(stm is KRLIterationStatement) 
            {
                GenerateIterationStatement((KRLIterationStatement)stm);
            }
            else if(stm is KRLLabelStatement) 
            {
                GenerateLabelStatement((KRLLabelStatement)stm);
            }
            else if(stm is KRLMethodReturnStatement) 
            {
                GenerateMethodReturnStatement((KRLMethodReturnStatement)stm);
            }
            else if(stm is KRLSnippetStatement) 
            {
                GenerateSnippetStatement((KRLSnippetStatement)stm);
            }
            else if(stm is KRLSwitchStatement) 
            {
                GenerateSwitchStatement((KRLSwitchStatement)stm);
            }
            else if(stm is KRLCaseStatement) 
            {
                GenerateCaseStatement((KRLCaseStatement)stm);
            }
            else if(stm is KRLVariableDeclarationStatement) 
            {
                GenerateVariableDeclarationStatement((KRLVariableDeclarationStatement)stm);
            }
            else 
            {
                // The message carries the runtime type name of the unsupported statement.
                throw new ArgumentException(string.Format("Invalid element type: {0}", stm.GetType().FullName),"stm");
            }
        }

        /// <summary>
        /// Writes the name and then its direction, for example "count :IN". A parameter with
        /// another direction writes just "count".
        /// </summary>
        protected virtual void GenerateParameterDeclarationExpression(KRLParameterDeclarationExpression e) 
        {
            CurrentOutput.Write(e.Name);
            OutputDirection(e.Direction);
        }

        /// <summary>
        /// Picks the literal format by the boxed runtime type of Value. A null Value matches no
        /// branch and reaches the final GetType call.
        /// </summary>
        protected virtual void GeneratePrimitiveExpression(KRLPrimitiveExpression e) 
        {
            if(e.Value is string) 
            {
                CurrentOutput.Write(QuoteSnippetString((string)e.Value));
            } 
            else if (e.Value is char) 
            {
                // The character is placed between single quotes as is, with no escaping.
                CurrentOutput.Write("'" + ((char)e.Value).ToString() + "'");
            }
            else if (e.Value is byte) 
            {
                CurrentOutput.Write(e.Value.ToString());
            }
            else if (e.Value is short) 
            {
                CurrentOutput.Write(e.Value.ToString());
            }
            else if (e.Value is int) 
            {
                CurrentOutput.Write(e.Value.ToString());
            }
            else if (e.Value is float) 
            {
                // The invariant culture keeps '.' as the decimal separator, so 2.5 is written as
                // "2.5" whatever the machine's locale.
                CurrentOutput.Write(((float)e.Value).ToString(CultureInfo.InvariantCulture));
            }
            else if (e.Value is double) 
            {
                CurrentOutput.Write(((double)e.Value).ToString( CultureInfo.InvariantCulture));
            }
            else if (e.Value is bool) 
            {
               if ((bool)e.Value) 
               {
                   CurrentOutput.Write("TRUE");
               } 
               else 
               {
                    CurrentOutput.Write("FALSE");
               }
            } 
            else 
            {
                // Types such as long or decimal are not listed and end up here.
                throw new ArgumentException("InvalidPrimitiveType " + e.Value.GetType().ToString()); 
            }
        }

        /// <summary>
        /// Header text goes to both the data and the source writer without a trailing newline,
        /// whatever the current member is.
        /// </summary>
        protected virtual void OutputHeader(KRLModuleHeader header) 
        {
            OutputData.Write(header.Text);
            OutputSource.Write(header.Text);
        }

        /// <summary>
        /// Writes the expressions separated by ", " with none before the first. An empty collection
        /// writes nothing.
        /// </summary>
        protected virtual void OutputExpressionList(KRLExpressionCollection expressions) 
        {
            bool first = true;
            foreach (KRLExpression e in expressions) 
            {
                if (first) 
                {
                    first = false;
                } 
                else 
                {
                    CurrentOutput.Write(", ");
                }
                GenerateExpression(e);
            }
        }

        /// <summary>
        /// Each parameter is written through GenerateExpression, giving for example "a :IN, b
        /// :OUT".
        /// </summary>
        protected virtual void OutputParameters(KRLParameterDeclarationExpressionCollection parameters) 
        {
            bool first = true;
            foreach (KRLParameterDeclarationExpression p in parameters)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    CurrentOutput.Write(", ");
                }
                GenerateExpression(p);
            }
        }

        /// <summary>
        /// Writes one "TYPE name" line per parameter and skips those marked NoDeclaration. Unlike
        /// OutputParameters, no separators are written.
        /// </summary>
        protected virtual void OutputParameterDeclarations(KRLParameterDeclarationExpressionCollection parameters) 
        {
            foreach (KRLParameterDeclarationExpression p in parameters) 
            {
                if (!p.NoDeclaration)
                {
                    CurrentOutput.WriteLine("{0} {1}", GetTypeOutput(p.Type), p.Name);
                }
            }
        }

        /// <summary>
        /// Only In and Out write a suffix, with a leading space. Every other value writes nothing.
        /// </summary>
        protected virtual void OutputDirection(FieldDirections dir) 
        {
            switch (dir) 
            {
                case FieldDirections.In:
                    CurrentOutput.Write(" :IN");
                    break;
                case FieldDirections.Out:
                    CurrentOutput.Write(" :OUT");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same comma-separated layout as OutputExpressionList, used for case labels such as "1, 2,
        /// 3".
        /// </summary>
        protected virtual void OutputCaseConstants(KRLExpressionCollection constants) 
        {
            bool first = true;
            foreach (KRLExpression e in constants) 
            {
                if (first) 
                {
                    first = false;
                } 
                else 
                {
                    CurrentOutput.Write(", ");
                }
                GenerateExpression(e);
            }
        }

        /// <summary>
        /// Maps each operator to its KRL token. Equality is a single "=", and the logical and
        /// bitwise forms get word tokens such as "AND" and "B_AND". A value not listed writes
        /// nothing.
        /// </summary>
        protected virtual void OutputOperator(KRLCodeBinaryOperatorType op) 
        {
            switch (op) 
            {
                // Equality is written with the same "=" that GenerateElementAssignStatement uses
                // for assignment.
                case KRLCodeBinaryOperatorType.Equality:
                    CurrentOutput.Write("=");
                    break;
                case KRLCodeBinaryOperatorType.Inequality:
                    CurrentOutput.Write("!=");
                    break;
                case KRLCodeBinaryOperatorType.LessThan:
                    CurrentOutput.Write("<");
                    break;
                case KRLCodeBinaryOperatorType.LessThanOrEqual:
                    CurrentOutput.Write("<=");
                    break;
                case KRLCodeBinaryOperatorType.GreaterThan:
                    CurrentOutput.Write(">");
                    break;
                case KRLCodeBinaryOperatorType.GreaterThanOrEqual:
                    CurrentOutput.Write(">=");
                    break;
                case KRLCodeBinaryOperatorType.BooleanOr:
                    CurrentOutput.Write("OR");
                    break;
                case KRLCodeBinaryOperatorType.BitwiseOr:
                    CurrentOutput.Write("B_OR");
                    break;
                case KRLCodeBinaryOperatorType.BooleanExOr:
                    CurrentOutput.Write("EXOR");
                    break;
                case KRLCodeBinaryOperatorType.BitwiseExOr:
                    CurrentOutput.Write("B_EXOR");
                    break;
                case KRLCodeBinaryOperatorType.BooleanAnd:
                    CurrentOutput.Write("AND");
                    break;
                case KRLCodeBinaryOperatorType.BitwiseAnd:
                    CurrentOutput.Write("B_AND");
                    break;
                case KRLCodeBinaryOperatorType.Add:
                    CurrentOutput.Write("+");
                    break;
                case KRLCodeBinaryOperatorType.Subtract:
                    CurrentOutput.Write("-");
                    break;
                case KRLCodeBinaryOperatorType.Multiply:
                    CurrentOutput.Write("*");
                    break;
                case KRLCodeBinaryOperatorType.Divide:
                    CurrentOutput.Write("/");
                    break;
                // Concatenation is written as ":".
                case KRLCodeBinaryOperatorType.Concatenation:
                    CurrentOutput.Write(":");
                    break;
            }
        }

        /// <summary>
        /// Only the word operators carry a trailing space, so "-x" stays together while "NOT x"
        /// stays separated.
        /// </summary>
        protected virtual void OutputUnaryOperator(KRLCodeUnaryOperatorType op) 
        {
            switch (op) 
            {
                case KRLCodeUnaryOperatorType.Add:
                    CurrentOutput.Write("+");
                    break;
                case KRLCodeUnaryOperatorType.Subtract:
                    CurrentOutput.Write("-");
                    break;
                case KRLCodeUnaryOperatorType.BitwiseNot:
                    // The trailing space keeps the operand from running into the keyword.
                    CurrentOutput.Write("B_NOT ");
                    break;
                case KRLCodeUnaryOperatorType.BooleanNot:
                    CurrentOutput.Write("NOT ");
                    break;
            }
        }

        /// <summary>
        /// Matches only these exact values, and each writes its keyword with a trailing space. Any
        /// other value writes nothing.
        /// </summary>
        protected virtual void OutputMemberAccessModifier(MemberAttributes attributes) 
        {
            switch (attributes) 
            {
                case MemberAttributes.Extern:
                    CurrentOutput.Write("EXT ");
                    break;
                case MemberAttributes.Public:
                    CurrentOutput.Write("PUBLIC ");
                    break;
                case MemberAttributes.Global:
                    CurrentOutput.Write("GLOBAL ");
                    break;
            }
        }

        /// <summary>
        /// Writes "TYPE name" followed by array brackets where needed.
        /// </summary>
        protected virtual void OutputTypeNamePair(KRLMemberVariable var) 
        {
            CurrentOutput.Write(GetTypeOutput(var.Type));
            CurrentOutput.Write(" ");
            CurrentOutput.Write(var.Name);
            // An array type without explicit dimensions gets empty brackets from GetTypeIndex, for
            // example "[,]" for rank 2. Otherwise the listed dimensions are written, for example
            // "[10, 5]". Rank 0 with no dimensions writes nothing after the name.
            if (var.Type.ArrayRank > 0 && var.Dimensions.Count == 0) 
            {
                CurrentOutput.Write( GetTypeIndex(var.Type));
            }
            else
            {
                OutputVariableDimension(var.Dimensions);
            }
        }

        /// <summary>
        /// Writes nothing for an empty collection. Otherwise it writes the sizes separated by ", "
        /// inside one pair of brackets.
        /// </summary>
        protected virtual void OutputVariableDimension(KRLExpressionCollection dimensions) 
        {
            if (dimensions.Count > 0) 
            {
                CurrentOutput.Write("[");
                bool first = true;
                foreach (KRLExpression e in dimensions) 
                {
                    if (first) 
                    {
                        first = false;
                    } 
                    else 
                    {
                        CurrentOutput.Write(", ");
                    }
                    GenerateExpression(e);
                }
                CurrentOutput.Write("]");
            }
        }

        /// <summary>
        /// Builds empty brackets with ArrayRank - 1 commas. Rank 1 gives "[]", rank 3 gives "[,,]",
        /// and rank 0 or below gives "".
        /// </summary>
        protected virtual string GetTypeIndex(KRLTypeReference typeRef) 
        {
           string retvar = "";
           if (typeRef.ArrayRank > 0) 
           {       
                // The rank plus one slots hold '[' at index 0 and ']' at index rank. The loop
                // fills indexes 1 to rank-1 with commas, so for rank 2 the characters are '[',
                // ',', ']'.
                char[] p = new char[typeRef.ArrayRank + 1];
                p[0] = '[';   
                p[typeRef.ArrayRank] = ']';
                for(int i = 1; i < typeRef.ArrayRank; i++)
                {
                    p[i] = ',';
                }
                retvar = new string(p);
            }
            return retvar;
        }
    }

}
