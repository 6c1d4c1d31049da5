using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

using ActiproSoftware.ComponentModel;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Context;

namespace FPMXLClient.Forms.MdxEditor
{
    /// <summary>
    /// Holds per-editor state: the connection, application and editor set by InitSyntaxLanguage,
    /// plus the kind of member list last built.
    /// </summary>
    public class MdxDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        private const string SPECIAL_TOKEN_PART = "&";
        private const string START_DELIMITER = "[";
        private const string END_DELIMITER = "]";
        /// <summary>
        /// Kind of list last loaded into the editor's IntelliPrompt member list;
        /// InitializeIntelliPromptMemberList compares against it to skip rebuilding the
        /// reserved-word and dimension lists.
        /// </summary>
        private MemberListElements _memberListState;
        private SyntaxEditor _syntaxEditor;
        private IConnection _connectionInfo;
        private OlapApplication _application;
        /// <summary>
        /// True when the connection's provider lacks SupportMDXQueriesWithoutParams; switches the
        /// dimension and hierarchy lists to their hierarchy-ID and member-based variants.
        /// </summary>
        private bool _netWeaverProvider;

        #region [Constructor]

        /// <summary>
        /// Every constructor sets the same start state. The flag is cleared explicitly because
        /// assigning null to ConnectionInfo leaves _netWeaverProvider untouched.
        /// </summary>
        public MdxDynamicSyntaxLanguage() : base()
        {
            _memberListState = MemberListElements.None;
            ConnectionInfo = null;
            Application = null;
            _netWeaverProvider = false;
        }

        /// <summary>
        /// Passes the key and secure flag through to the base constructor, with the same initial
        /// state as the public constructor.
        /// </summary>
        private MdxDynamicSyntaxLanguage(String key, Boolean secure)
            : base(key, secure)
        {
            _memberListState = MemberListElements.None;
            ConnectionInfo = null;
            Application = null;
            _netWeaverProvider = false;
        }

        /// <summary>
        /// Passes the resource location and key through to the base constructor, with the same
        /// initial state as the public constructor.
        /// </summary>
        private MdxDynamicSyntaxLanguage(Assembly assembly, String manifestResourceName, Int32 encryptionKey)
            : base(assembly, manifestResourceName, encryptionKey)
        {
            _memberListState = MemberListElements.None;
            ConnectionInfo = null;
            Application = null;
            _netWeaverProvider = false;
        }

        #endregion

        #region public events

        public IConnection ConnectionInfo
        {
            get { return _connectionInfo; }
            set
            {
                // The provider flag is recomputed only for a non-null connection, so clearing the
                // connection keeps the previous flag value.
                _connectionInfo = value;
                if (_connectionInfo != null)
                {
                    // Negated capability: a provider that can run MDX without parameters gives
                    // false.
                    _netWeaverProvider = !ProviderSupport.HasCapability(_connectionInfo.GetConnectionDescriptor(), ProviderCapability.SupportMDXQueriesWithoutParams);
                }
            }
        }

        public OlapApplication Application
        {
            get { return _application; }
            set { _application = value; }
        }

        public SyntaxEditor SyntaxEditor
        {
            get { return _syntaxEditor; }
            set
            {
                // Expects a non-null editor. The hover handler is attached and bracket
                // highlighting is turned on here, so setting this property is what enables member
                // tooltips.
                _syntaxEditor = value;
                _syntaxEditor.ViewMouseHover += new EditorViewMouseEventHandler(_syntaxEditor_ViewMouseHover);
                _syntaxEditor.BracketHighlightingVisible = true;
                _syntaxEditor.BracketHighlightingInclusive = true;
            }
        }

        /// <summary>
        /// Shows the caption of the member under the mouse as a tooltip. Only text hits on a
        /// bracketed dimension, hierarchy or member token count. The full expression is found by
        /// GetEndMemberToken and then extended back to its dimension start bracket, so hovering
        /// anywhere inside "[Time].[Year].[2020]" asks the application for that whole name.
        /// </summary>
        private void _syntaxEditor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            var syntaxEditorHitTestTarget = e.HitTestResult.Target;
            if (syntaxEditorHitTestTarget != SyntaxEditorHitTestTarget.Text)
                return;
            var currentToken = e.HitTestResult.Token;
            if (false == IsValidToken(currentToken))
                return;
            var syntaxEditor = (SyntaxEditor)sender;
            // The stream starts at the hovered token and is moved by GetEndMemberToken, so the
            // backward search for the dimension start below begins after the end token.
            var stream = syntaxEditor.Document.GetTextStream(e.HitTestResult.Token.StartOffset);
            var endMemberToken = GetEndMemberToken(currentToken, stream);

            // No tooltip is shown when no end bracket of a known kind follows, or when no
            // dimension start bracket precedes it.
            if (endMemberToken == null || (endMemberToken.Key.CompareTo("MemberLevelIdentifierEndToken") != 0 &&
                                           endMemberToken.Key.CompareTo("MemberLevelNameEndToken") != 0 &&
                                           endMemberToken.Key.CompareTo("HierarchyLevelEndToken") != 0 &&
                                           endMemberToken.Key.CompareTo("DimensionLevelEndToken") != 0) || !stream.GoToPreviousTokenWithKey("DimensionLevelStartToken"))
                return;
            var dimensionStartToken = stream.Token;
            // The length runs from the dimension start bracket through the end token's EndOffset,
            // so the closing bracket is part of the name.
            var memberName = syntaxEditor.Document.GetSubstring(dimensionStartToken.StartOffset, endMemberToken.EndOffset - dimensionStartToken.StartOffset);
            Member mbrInfo = null;
            // Any failure of the lookup, including one from getting the active Office container,
            // is swallowed and treated like a member that was not found.
            try
            {
                mbrInfo = Application.GetMemberInfo(memberName, OfficeApplicationManager.OfficeApplication.GetActiveContainer());
            }
            catch (Exception)
            {
            }
            if (mbrInfo != null)
            {
                // The caption is HTML-encoded before it is used as tooltip text.
                e.ToolTipText = System.Web.HttpUtility.HtmlEncode(mbrInfo.Caption);
            }
            else
            {
                // Cancelling suppresses the tooltip instead of showing an empty one.
                e.Cancel = true;
            }
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Finds the last closing bracket of a chained path such as "[Dim].[Hier].[Member]",
        /// starting from any token inside it, and leaves the stream after that token. Returns null
        /// when no end token of the four kinds lies ahead.
        /// </summary>
        private static IToken GetEndMemberToken(IToken currentToken, TextStream stream)
        {
            IToken endToken = null;
            if (currentToken.Key.CompareTo("MemberLevelIdentifierEndToken") == 0 ||
                currentToken.Key.CompareTo("MemberLevelNameEndToken") == 0 ||
                currentToken.Key.CompareTo("HierarchyLevelEndToken") == 0 ||
                currentToken.Key.CompareTo("DimensionLevelEndToken") == 0)
            {
                // When the search already starts on an end token, stepping back one token lets the
                // forward search below find this same token instead of the next one.
                if (false == stream.IsAtDocumentStart)
                {
                    stream.GoToPreviousToken();
                }
            }

            var bFound = false;
            var streamOffset = -1;
            while (!bFound)
            {
                streamOffset = stream.Offset;
                var result = true;
                // To avoid matching of [member1]. and [dimension1].[hierarchy1], we are justifying the expression
                // if "." arrives before the "]"
                var memberLevelIdentifierEndTokeOffset = GetIdentifierOffSet(stream, "MemberLevelIdentifierEndToken",
                                                                             streamOffset);
                // Both probe offsets are taken with the stream position restored; -1 means that
                // kind of token does not occur ahead.
                var hierarchyLevelEndTokeOffset = GetIdentifierOffSet(stream, "HierarchyLevelEndToken", streamOffset);
                // A hierarchy end that lies before the next member identifier end is taken first,
                // so the search does not jump past it into a later expression.
                if (memberLevelIdentifierEndTokeOffset > hierarchyLevelEndTokeOffset && hierarchyLevelEndTokeOffset > -1)
                {
                    stream.Offset = hierarchyLevelEndTokeOffset;
                }
                else
                {
                    // Otherwise the kinds are tried in a fixed priority: member identifier, member
                    // name, hierarchy, then dimension. The position is reset before each attempt
                    // because a failed search may have moved the stream.
                    if (false == stream.GoToNextTokenWithKey("MemberLevelIdentifierEndToken"))
                    {
                        stream.Offset = streamOffset;
                        if (false == stream.GoToNextTokenWithKey("MemberLevelNameEndToken"))
                        {
                            stream.Offset = streamOffset;
                            if (false == stream.GoToNextTokenWithKey("HierarchyLevelEndToken"))
                            {
                                stream.Offset = streamOffset;
                                if (false == stream.GoToNextTokenWithKey("DimensionLevelEndToken"))
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }

                if (result)
                {
                    // Reading the end token advances the stream past it, so the next loop round,
                    // if any, searches from there.
                    endToken = stream.ReadToken();
                    var nextToken = stream.PeekToken();
                    // If another level start bracket follows directly, the path continues and the
                    // loop looks for a later end token; any other following token ends the path.
                    if (nextToken.Key.CompareTo("MemberLevelIdentifierStartToken") != 0
                      && nextToken.Key.CompareTo("MemberLevelNameStartToken") != 0
                      && nextToken.Key.CompareTo("HierarchyLevelStartToken") != 0)
                    {
                        bFound = true;
                    }
                }
                else
                {
                    // No further end token: endToken keeps the one from the previous round, or
                    // stays null on the first round.
                    bFound = true;
                }
            }

            return endToken;
        }

        /// <summary>
        /// Returns the offset of the next token with the given key, or -1 when there is none. The
        /// stream is always put back at streamOffset, so the caller's position is unchanged.
        /// </summary>
        private static Int32 GetIdentifierOffSet(TextStream stream, string identifier, Int32 streamOffset)
        {
            var offset = -1;
            if (stream.GoToNextTokenWithKey(identifier))
            {
                offset = stream.Offset;
            }
            stream.Offset = streamOffset;

            return offset;
        }

        /// <summary>
        /// True only for the bracket and name tokens of the dimension, hierarchy, member name and
        /// member identifier levels; null gives false. The hover handler and GetMembers use it to
        /// decide which tokens can start a member lookup.
        /// </summary>
        public static Boolean IsValidToken(IToken currentToken)
        {
            return currentToken != null
                   &&
                   (currentToken.Key.CompareTo("DimensionLevelStartToken") == 0
                    || currentToken.Key.CompareTo("DimensionNameToken") == 0
                    || currentToken.Key.CompareTo("DimensionLevelEndToken") == 0
                    || currentToken.Key.CompareTo("HierarchyLevelStartToken") == 0
                    || currentToken.Key.CompareTo("HierarchyNameToken") == 0
                    || currentToken.Key.CompareTo("HierarchyLevelEndToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelNameStartToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelNameToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelNameEndToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelIdentifierStartToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelIdentifierToken") == 0
                    || currentToken.Key.CompareTo("MemberLevelIdentifierEndToken") == 0);
        }

        /// <summary>
        /// Entry point for wiring up an editor. The definition XML in the resource must make this
        /// class the document's language, since the result is cast to MdxDynamicSyntaxLanguage. The
        /// connection is set first so the provider flag is ready before any list is built, and
        /// SyntaxEditor is set last, which attaches hover once everything it uses is in place.
        /// </summary>
        public static void InitSyntaxLanguage(IConnection connectionInfo, OlapApplication application, SyntaxEditor syntaxEditor)
        {
            Module[] modules = Assembly.GetExecutingAssembly().GetModules(false);
            var mod = modules[0];
            // The resource bytes are wrapped in a stream only for the duration of the load.
            using (var definitionContentStream = new MemoryStream(InvariantResources.ActiproSoftware_MDX))
            {
                syntaxEditor.Document.LoadLanguageFromXml(definitionContentStream, 0);
                var language = (MdxDynamicSyntaxLanguage)syntaxEditor.Document.Language;
                language.ConnectionInfo = connectionInfo;
                language.Application = application;
                language.SyntaxEditor = syntaxEditor;
            }
        }

        /// <summary>
        /// Inserts text at the caret, except when the caret sits on a token of a parameter
        /// expression. In that case the expression, from its start token onward, is replaced by
        /// memberToInsert, so choosing a member overwrites a placeholder instead of nesting inside
        /// it.
        /// </summary>
        public void InsertMember(SyntaxEditor syntaxEditor, string memberToInsert)
        {
            var bIsNormalInsertion = true;

            var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            var currentTokenKey = textStream.Token.Key;

            if (currentTokenKey.CompareTo("ParameterExpressionDefaultToken") == 0 ||
                currentTokenKey.CompareTo("ParameterExpressionStartToken") == 0 ||
                currentTokenKey.CompareTo("ParameterExpressionEndToken") == 0)
            {
                IToken startToken = null;
                IToken endToken = null;

                // From a start token the tokens are read forward: the start token, the default
                // token, then the expected end token.
                if (currentTokenKey.CompareTo("ParameterExpressionStartToken") == 0)
                {
                    startToken = textStream.ReadToken();
                    if (false == startToken.IsDocumentEnd)
                    {
                        var nextToken = textStream.ReadToken();
                        if (false == nextToken.IsDocumentEnd)
                        {
                            endToken = textStream.ReadToken();
                        }
                    }
                }
                else if (currentTokenKey.CompareTo("ParameterExpressionDefaultToken") == 0)
                {
                    // From the default token, the start is the token just before it and the end is
                    // the one just after it.
                    startToken = textStream.PeekTokenReverse();
                    var nextToken = textStream.ReadToken();

                    if (false == nextToken.IsDocumentEnd)
                    {
                        endToken = textStream.ReadToken();
                    }
                }
                else if (currentTokenKey.CompareTo("ParameterExpressionEndToken") == 0)
                {
                    // From an end token, two reverse reads reach the start token; the offset
                    // checks stop the walk at the document start.
                    endToken = textStream.Token;

                    if (endToken.StartOffset > 0)
                    {
                        var previousToken = textStream.ReadTokenReverse();
                        if (previousToken.StartOffset > 0)
                        {
                            startToken = textStream.ReadTokenReverse();
                        }
                    }
                }

                // Replacement happens only if the token found in the start position really is a
                // start token; otherwise the normal insertion below runs.
                if (startToken != null && startToken.Key.CompareTo("ParameterExpressionStartToken") == 0)
                {
                    if (endToken != null && endToken.Key.CompareTo("ParameterExpressionEndToken") == 0)
                    {
                        var textRange = new TextRange(startToken.StartOffset, (endToken.EndOffset + endToken.Length - 1));
                        syntaxEditor.Document.ReplaceText(DocumentModificationType.UserTyping, textRange, memberToInsert);
                    }
                    else
                    {
                        // Without a matching end token, the replaced range runs from the start
                        // token to the stream's length.
                        var textRange = new TextRange(startToken.StartOffset, textStream.Length);
                        syntaxEditor.Document.ReplaceText(DocumentModificationType.UserTyping, textRange, memberToInsert);
                    }
                    bIsNormalInsertion = false;
                }
            }

            if (bIsNormalInsertion)
            {
                // Fallback insertion at the caret, recorded as user typing like the replacements.
                syntaxEditor.Document.InsertText(DocumentModificationType.UserTyping, syntaxEditor.Caret.Offset, memberToInsert);
            }

        }

        /// <summary>
        /// Collects each distinct full member expression in the document, in first-seen order.
        /// Every valid token inside one expression resolves to the same name, so the Contains check
        /// keeps "[Time].[Year]" from being added once per bracket or name token.
        /// </summary>
        public List<string> GetMembers(SyntaxEditor syntaxEditor)
        {
            var members = new List<string>();

            foreach (IToken currentToken in syntaxEditor.Document.Tokens)
            {
                if (IsValidToken(currentToken))
                {
                    var stream = syntaxEditor.Document.GetTextStream(currentToken.StartOffset);
                    var endMemberToken = GetEndMemberToken(currentToken, stream);

                    if (endMemberToken != null &&
                        (endMemberToken.Key.CompareTo("MemberLevelIdentifierEndToken") == 0 ||
                        endMemberToken.Key.CompareTo("MemberLevelNameEndToken") == 0 ||
                        endMemberToken.Key.CompareTo("HierarchyLevelEndToken") == 0 ||
                        endMemberToken.Key.CompareTo("DimensionLevelEndToken") == 0))
                    {
                        // Same acceptance rule as the hover handler: a known end token with a
                        // dimension start bracket before it.
                        if (stream.GoToPreviousTokenWithKey("DimensionLevelStartToken"))
                        {
                            var dimensionStartToken = stream.Token;
                            var memberName = syntaxEditor.Document.GetSubstring(dimensionStartToken.StartOffset, endMemberToken.EndOffset - dimensionStartToken.StartOffset);

                            if (!members.Contains(memberName))
                            {
                                members.Add(memberName);
                            }
                        }
                    }
                }
            }
            return members;
        }

        #endregion

        #region Overridden functions

        /// <summary>
        /// Maps block comment delimiters and scope directive start and end tokens to named
        /// outlining nodes; any other token leaves the ref arguments as they were passed in.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            // Check for specific tokens that start an outlining block
            IToken token = tokenStream.Peek();
            string tokenKey = token.Key;

            if (tokenKey.CompareTo("MultiLineCommentStartToken") == 0)
            {
                outliningKey = "MultiLineComment";
                tokenAction  = OutliningNodeAction.Start;
            }
            else if (tokenKey.CompareTo("MultiLineCommentEndToken") == 0)
            {
                outliningKey = "MultiLineComment";
                tokenAction = OutliningNodeAction.End;
            }
            else if (tokenKey.CompareTo("ScopeDirectiveStartToken") == 0)
            {
                outliningKey = "ScopeDirective";
                tokenAction = OutliningNodeAction.Start;
            }
            else if (tokenKey.CompareTo("EndScopeDirectiveEndToken") == 0)
            {
                outliningKey = "ScopeDirective";
                tokenAction = OutliningNodeAction.End;
            }
        }

        /// <summary>
        /// Works with ShouldSerializeLineCommentDelimiter: "//" is treated as the default, so only
        /// a different delimiter is serialized.
        /// </summary>
        public override void ResetLineCommentDelimiter()
        {
            LineCommentDelimiter = "//";
        }

        public override Boolean ShouldSerializeLineCommentDelimiter()
        {
            return (LineCommentDelimiter.CompareTo("//") != 0);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Scope directive regions are collapsed only after a programmatic text replacement;
        /// ordinary typing leaves them as they are.
        /// </summary>
        protected override void OnDocumentAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e)
        {
            // Start by collapsing outlining nodes
            if (e.IsProgrammaticTextReplacement)
            {
                document.Outlining.RootNode.CollapseDescendants("ScopeDirective");
            }
        }

        /// <summary>
        /// The member-list trigger picks the list kind from the token right before the caret. Any
        /// other token leads to None, which only empties the list, and the list opens only when it
        /// has items.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            if (e.Trigger.Key.CompareTo("MemberListTrigger") == 0)
            {
                var eDisplayType = MemberListElements.None;
                var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

                var token = textStream.PeekTokenReverse();

                if (token.Key.CompareTo("DimensionLevelStartToken") == 0)
                {
                    eDisplayType = MemberListElements.Dimensions;
                }
                else if (token.Key.CompareTo("HierarchyLevelStartToken") == 0)
                {
                    eDisplayType = MemberListElements.Hierarchies;
                }
                else if (token.Key.CompareTo("MemberLevelNameStartToken") == 0)
                {
                    eDisplayType = MemberListElements.MemberLevelNames;
                }
                else if (token.Key.CompareTo("MemberLevelIdentifierStartToken") == 0)
                {
                    eDisplayType = MemberListElements.MemberLevelIdentifiers;
                }

                InitializeIntelliPromptMemberList(syntaxEditor, eDisplayType);

                if (syntaxEditor.IntelliPrompt.MemberList.Count > 0)
                {
                    syntaxEditor.IntelliPrompt.MemberList.Show();
                }
            }
            else if (e.Trigger.Key.CompareTo("ParameterListTrigger") == 0)
            {
                var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
                var token = textStream.PeekTokenReverse();
            }
        }

        /// <summary>
        /// Scans tokens backward from the caret and returns the text of the nearest token with the
        /// given key, or an empty string when none occurs before the document start. The stream
        /// position is restored afterwards.
        /// </summary>
        private string ExtractLevelName(SyntaxEditor syntaxEditor, string levelTokenKey)
        {
            var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            string dimensionName = string.Empty;
            var streamOffset = textStream.Offset;

            while (false == textStream.IsAtDocumentStart)
            {
                var token = textStream.ReadTokenReverse();

                if (token.Key.CompareTo(levelTokenKey) == 0)
                {
                    dimensionName = textStream.TokenText;
                    break;
                }
            }

            textStream.Offset = streamOffset;
            return dimensionName;
        }

        /// <summary>
        /// Returns the text from the nearest dimension start bracket before the caret through the
        /// nearest closing level bracket before the caret, which is the path one level above what
        /// is being typed. Example: with the caret after "[Time].[Year].[", the nearest end is the
        /// "]" after Year, so the result is "[Time].[Year]".
        /// </summary>
        private string ExtractParentLevel(SyntaxEditor syntaxEditor)
        {
            var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

            // Determine the dimension name, hierarchy name
            int dimensionStartOffset = -1;
            int endLevelTokenStartOffset = -1;
            var offset = textStream.Offset;

            while (false == textStream.IsAtDocumentStart)
            {
                var token = textStream.ReadTokenReverse();

                if (token != null)
                {
                    string tokenKey = token.Key;

                    if (tokenKey.CompareTo("MemberLevelNameEndToken") == 0 ||
                        tokenKey.CompareTo("MemberLevelIdentifierEndToken") == 0 ||
                        tokenKey.CompareTo("HierarchyLevelEndToken") == 0)
                    {
                        // Only the first end bracket met, the one closest to the caret, is kept.
                        if (endLevelTokenStartOffset == -1)
                        {
                            // After ReadTokenReverse the stream offset is the start of that token,
                            // and the +1 in the length below includes its first character, the
                            // bracket.
                            endLevelTokenStartOffset = textStream.Offset;
                        }
                    }
                    else if (token.Key.CompareTo("DimensionLevelStartToken") == 0)
                    {
                        dimensionStartOffset = textStream.Offset;
                        break;
                    }
                }
            }

            textStream.Offset = offset;
            var memberName = syntaxEditor.Document.GetSubstring(dimensionStartOffset, endLevelTokenStartOffset - dimensionStartOffset + 1);

            return memberName;
        }

        /// <summary>
        /// Ctrl+Space opens completion. Reserved words are the default list; a level bracket just
        /// before the caret, or the lexical state of the token being completed, selects dimensions,
        /// hierarchies or members instead.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            if ((e.KeyData & Keys.Space) == Keys.Space && (e.KeyData & Keys.Control) == Keys.Control)
            {
                var eDisplayType = MemberListElements.ReservedWords;
                var range = TextRange.Deleted;
                var textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

                // At a token boundary the token before the caret decides the list; inside a token,
                // that token is the one to complete.
                if (textStream.IsAtTokenStart)
                {
                    if (textStream.Offset > 0)
                    {
                        var token = textStream.PeekTokenReverse();

                        if (token.Key.CompareTo("DimensionLevelStartToken") == 0)
                        {
                            eDisplayType = MemberListElements.Dimensions;
                        }
                        else if (token.Key.CompareTo("HierarchyLevelStartToken") == 0)
                        {
                            eDisplayType = MemberListElements.Hierarchies;
                        }
                        else if (token.Key.CompareTo("MemberLevelNameStartToken") == 0)
                        {
                            eDisplayType = MemberListElements.MemberLevelNames;
                        }
                        else if (token.Key.CompareTo("MemberLevelIdentifierStartToken") == 0)
                        {
                            eDisplayType = MemberListElements.MemberLevelIdentifiers;
                        }
                        else if (false == token.IsWhitespace)
                        {
                            // A word-like token right before the caret is treated as a partial
                            // word: the stream steps back onto it and its range is kept for
                            // CompleteWord.
                            if (token.Key.CompareTo("IdentifierToken") == 0
                                || token.Key.CompareTo("ReservedWordToken") == 0
                                || token.Key.CompareTo("FunctionNameToken") == 0
                                || token.Key.CompareTo("DimensionNameToken") == 0
                                || token.Key.CompareTo("HierarchyNameToken") == 0
                                || token.Key.CompareTo("MemberLevelNameToken") == 0
                                || token.Key.CompareTo("MemberLevelIdentifierToken") == 0)
                            {
                                textStream.GoToPreviousToken();
                                range = textStream.Token.TextRange;
                            }

                            // The lexical state of the current token tells which bracketed level
                            // the caret is in, for example inside a dimension bracket after typing
                            // "[Ti".
                            if (textStream.Token.LexicalState.Key.CompareTo("DimensionLevelState") == 0)
                            {
                                eDisplayType = MemberListElements.Dimensions;
                            }
                            else if (textStream.Token.LexicalState.Key.CompareTo("HierarchyLevelState") == 0)
                            {
                                eDisplayType = MemberListElements.Hierarchies;
                            }
                            else if (textStream.Token.LexicalState.Key.CompareTo("MemberLevelNameState") == 0)
                            {
                                eDisplayType = MemberListElements.MemberLevelNames;
                            }
                            else if (textStream.Token.LexicalState.Key.CompareTo("MemberLevelIdentifierState") == 0)
                            {
                                eDisplayType = MemberListElements.MemberLevelIdentifiers;
                            }
                        }
                    }
                }
                else if (false == textStream.Token.IsWhitespace)
                {
                    // When the caret is inside a non-whitespace token, completion covers the whole
                    // token from its start.
                    textStream.GoToCurrentTokenStart();
                    range = textStream.Token.TextRange;
                }

                InitializeIntelliPromptMemberList(syntaxEditor, eDisplayType);

                IntelliPromptMemberList list = syntaxEditor.IntelliPrompt.MemberList;

                if (list.Count > 0)
                {
                    // With no partial word the list just opens; otherwise CompleteWord receives
                    // the word's range, so the editor can complete or narrow the list to the typed
                    // text.
                    if (range.IsDeleted || range.Length == 0)
                    {
                        list.Show();
                    }
                    else
                    {
                        list.CompleteWord(range.StartOffset, range.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared member list for the requested kind and records that kind. Reserved
        /// words and dimensions do not depend on the caret position, so they are rebuilt only when
        /// the previous kind differs. Hierarchies and members depend on the surrounding path and
        /// are rebuilt every time.
        /// </summary>
        private void InitializeIntelliPromptMemberList(SyntaxEditor syntaxEditor, MemberListElements membersToDisplay)
        {
            MemberListElements eStoredType = membersToDisplay;

            switch (eStoredType)
            {
                case MemberListElements.None:

                    ClearMemberList(syntaxEditor);
                    break;

                case MemberListElements.ReservedWords:

                    if (_memberListState != MemberListElements.ReservedWords)
                    {
                        ClearMemberList(syntaxEditor);
                        InitializeIntelliPromptReservedWordList(syntaxEditor);
                    }
                    break;
                case MemberListElements.Dimensions:

                    if (_memberListState != MemberListElements.Dimensions)
                    {
                        ClearMemberList(syntaxEditor);
                        InitializeIntelliPromptDimensionsList(syntaxEditor);
                    }
                    break;
                case MemberListElements.Hierarchies:
                    {
                        ClearMemberList(syntaxEditor);
                        InitializeIntelliPromptHierachiesList(syntaxEditor);
                    }
                    break;
                case MemberListElements.MemberLevelNames:
                case MemberListElements.MemberLevelIdentifiers:
                    {
                        ClearMemberList(syntaxEditor);
                        InitializeIntelliPromptMembersList(syntaxEditor, membersToDisplay);
                    }
                    break;
            }
            // The kind is recorded even for None, so a later reserved-word or dimension request
            // after a clear rebuilds its list.
            _memberListState = membersToDisplay;
        }

        /// <summary>
        /// Resets the list before each rebuild: its allowed characters, its image list and its
        /// items.
        /// </summary>
        private void ClearMemberList(SyntaxEditor syntaxEditor)
        {
            IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;

            memberList.ResetAllowedCharacters();
            memberList.ImageList = SyntaxEditor.ReflectionImageList;
            memberList.Clear();
        }

        /// <summary>
        /// Builds the reserved-word list from the loaded language definition itself. Every pattern
        /// of the DefaultState groups keyed ReservedWordToken or FunctionNameToken becomes an item,
        /// so the list follows the XML definition.
        /// </summary>
        private void InitializeIntelliPromptReservedWordList(SyntaxEditor syntaxEditor)
        {
            IntelliPromptMemberList list = syntaxEditor.IntelliPrompt.MemberList;
            bool bProcessList = false;
            bool bIsFunctionNamesGroup = false;
            var lexicalState = (DynamicLexicalState)LexicalStates["DefaultState"];
            for (int i = 0; i < lexicalState.LexicalPatternGroups.Count; i++)
            {
                bIsFunctionNamesGroup = false;
                bProcessList = false;
                if (string.Compare(lexicalState.LexicalPatternGroups[i].TokenKey, "ReservedWordToken",
                                   StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bProcessList = true;
                }
                else if (string.Compare(lexicalState.LexicalPatternGroups[i].TokenKey, "FunctionNameToken",
                                        StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bProcessList = true;
                    bIsFunctionNamesGroup = true;
                }

                if (bProcessList)
                {
                    int patternCount = lexicalState.LexicalPatternGroups[i].Count;
                    for (int j = 0; j < patternCount; j++)
                    {
                        LexicalPattern lexicalPattern = lexicalState.LexicalPatternGroups[i][j];
                        if (bIsFunctionNamesGroup)
                        {
                            // A function found in MdxFunctionsDefinition.DefinitionMap gets one
                            // item per template. Each template is formatted with the function name
                            // as argument {0}, and the result is passed as both of the item's
                            // further text arguments.
                            if (MdxFunctionsDefinition.DefinitionMap.ContainsKey(lexicalPattern.Pattern))
                            {
                                var memberListRecords = MdxFunctionsDefinition.DefinitionMap[lexicalPattern.Pattern];

                                for (int k = 0; k < memberListRecords.Count; k++)
                                {
                                    string templateString = memberListRecords[k];
                                    string contentText = string.Format(templateString, lexicalPattern.Pattern);
                                    list.Add(new IntelliPromptMemberListItem(lexicalPattern.Pattern, 15, contentText, contentText, string.Empty));
                                }
                            }
                            else
                            {
                                // Functions without templates and plain reserved words get a bare
                                // item; the two groups use different image indexes.
                                list.Add(new IntelliPromptMemberListItem(lexicalPattern.Pattern, 15));
                            }
                        }
                        else
                        {
                            list.Add(new IntelliPromptMemberListItem(lexicalPattern.Pattern, 51));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without the provider flag, each dimension ID is listed. With it, every hierarchy of
        /// every dimension is listed by its ID with the outer brackets stripped.
        /// </summary>
        private void InitializeIntelliPromptDimensionsList(SyntaxEditor syntaxEditor)
        {
            IntelliPromptMemberList list = syntaxEditor.IntelliPrompt.MemberList;

            List<Dimension> dimesions = Application.GetDimensionList();
            int imageIndex = 51;

            foreach (Dimension dimension in dimesions)
            {
                if (_netWeaverProvider == false)
                {
                    list.Add(new IntelliPromptMemberListItem(dimension.ID, imageIndex));
                }
                else
                {
                    foreach (Hierarchy hierarchy in dimension.Children)
                    {
                        list.Add(new IntelliPromptMemberListItem(ClearIdBrackets(hierarchy.ID), imageIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Strips one leading "[" and the last "]" only when both are present: "[Region]" gives
        /// "Region", "[A].[B]" gives "A].[B", and null, empty or unbracketed IDs are returned
        /// unchanged.
        /// </summary>
        private string ClearIdBrackets(string id)
        {
            if (String.IsNullOrEmpty(id) == false && id.StartsWith(START_DELIMITER) && id.EndsWith(END_DELIMITER))
            {
                id = id.Remove(0, 1);
                id = id.Remove(id.LastIndexOf(END_DELIMITER));
            }
            return id;
        }

        /// <summary>
        /// Lists what may follow the nearest dimension name before the caret. Without the provider
        /// flag, these are the captions of that dimension's hierarchies. With it, the dimension
        /// name is treated as a hierarchy, bracketed if needed, and the names of its direct child
        /// segments are extracted from all member IDs.
        /// </summary>
        private void InitializeIntelliPromptHierachiesList(SyntaxEditor syntaxEditor)
        {
            IntelliPromptMemberList list = syntaxEditor.IntelliPrompt.MemberList;

            // Determine the dimension name
            string dimensionName = ExtractLevelName(syntaxEditor, "DimensionNameToken");

            int imageIndex = 51;
            if (false == _netWeaverProvider)
            {
                Dimension dimension = Application.GetDimensionInfo(dimensionName);

                foreach (Hierarchy hierarchy in dimension.Children)
                {
                    list.Add(new IntelliPromptMemberListItem(hierarchy.Caption, imageIndex));
                }
            }
            else
            {
                if (!dimensionName.StartsWith("["))
                {
                    // Example: "Region" becomes "[Region]", so member IDs such as
                    // "[Region].[East]" start with it and yield "East".
                    dimensionName = String.Format("[{0}]", dimensionName);
                }

                string hierarchy = dimensionName;
                var hierarchyValue = Application.GetHierarchyInfo(hierarchy);
                // An unknown hierarchy leaves the list empty.
                if (hierarchyValue == null)
                    return;
                
                var fullNamesList = hierarchyValue.GetAllMembers(Application).Select(p => p.ID).ToList();
                List<string> membersToDisplay = ExtractMemberNamesFromFullName(hierarchy, fullNamesList, MemberListElements.MemberLevelNames);
                for (int i = 0; i < membersToDisplay.Count; i++)
                {
                    list.Add(new IntelliPromptMemberListItem(membersToDisplay[i], imageIndex));
                }
            }
        }

        /// <summary>
        /// Builds "[dimension].[hierarchy]" from the nearest name tokens before the caret, loads
        /// that hierarchy and lists the next segment under the parent path from ExtractParentLevel.
        /// Custom member IDs are added before regular member IDs, so when names repeat, the custom
        /// member fixes the position in the list.
        /// </summary>
        private void InitializeIntelliPromptMembersList(SyntaxEditor syntaxEditor, MemberListElements membersToDisplay)
        {
            IntelliPromptMemberList list = syntaxEditor.IntelliPrompt.MemberList;

            // Determine the dimension name, hierarchy name
            string dimesionAndHierarchy = string.Format("[{0}].[{1}]", 
                        ExtractLevelName(syntaxEditor, "DimensionNameToken"),
                        ExtractLevelName(syntaxEditor, "HierarchyNameToken"));
            var hierarchy = Application.GetHierarchyInfo(dimesionAndHierarchy);
            // For an unknown hierarchy nothing is added, so the list stays empty and is not shown.
            if (hierarchy == null)
                return;
            // Determine the parent level
            string parentLevel = ExtractParentLevel(syntaxEditor);

            List<CustomMember> customMember = hierarchy.GetCustomMembers();

            List<string> fullNamesList = new List<string>();
            
            // GetCustomMembers may return null; then only the regular members are used.
            if(customMember != null)
            {
                fullNamesList.AddRange(customMember.Select(p => p.ID));
            }


            fullNamesList.AddRange(hierarchy.GetAllMembers(Application).Select(p => p.ID));
         
            List<string> memberNames = ExtractMemberNamesFromFullName(parentLevel, fullNamesList, MemberListElements.MemberLevelNames);

            int imageIndex = 51;
            for (int i = 0; i < memberNames.Count; i++)
            {
                list.Add(new IntelliPromptMemberListItem(memberNames[i], imageIndex));
            }
        }

        /// <summary>
        /// Returns the distinct next path segment below parentLevel for each full name that starts
        /// with it and is longer, keeping first-seen order. Example: parentLevel "[Time].[Year]"
        /// with "[Time].[Year].[2020]" and "[Time].[Year].[2020].[Q1]" yields only "2020": the scan
        /// moves to the next "[", steps past it and cuts up to the following "]".
        /// </summary>
        private List<string> ExtractMemberNamesFromFullName(string parentLevel, List<string> memberFullNames, MemberListElements membersToDisplay)
        {
            var memberFullNamesCount = memberFullNames.Count;
            var membersListCache = new Dictionary<string, string>();   //For performance used dictionary instead List
            // The dictionary serves only as a fast lookup; this list keeps the order of the
            // results.
            var membersList = new List<string>();

            for (int i = 0; i < memberFullNamesCount; i++)
            {
                bool bLeaf = false;
                var memberFullName = memberFullNames[i];
                var memberFullNameLength = memberFullName.Length;

                // A name equal to parentLevel itself fails the length check, since it has no child
                // segment.
                if (memberFullName.StartsWith(parentLevel) && (memberFullNameLength > parentLevel.Length))
                {
                    int nIndexOfMemberNameInFullString = parentLevel.Length;
                    // determine the position of the opening bracket after the actual member name
                    for (; (nIndexOfMemberNameInFullString < memberFullNameLength) && (memberFullName[nIndexOfMemberNameInFullString] != '['); nIndexOfMemberNameInFullString++)
                    {
                        if (String.IsNullOrEmpty(memberFullName))
                        {
                            bLeaf = true;
                        }
                    }
                    // step inside bracket
                    nIndexOfMemberNameInFullString = nIndexOfMemberNameInFullString + 1;

                    //Procedure is valid only if after the actual member name we have opening bracket
                    if (nIndexOfMemberNameInFullString < memberFullNameLength)
                    {
                        // The item is kept when the requested kind matches bLeaf: identifiers for
                        // leaves, names otherwise.
                        if ((bLeaf) &&
                            (membersToDisplay == MemberListElements.MemberLevelIdentifiers) ||
                            (!bLeaf) &&
                            (membersToDisplay == MemberListElements.MemberLevelNames))
                        {
                            int nTempCloseParenthesisIndex = memberFullName.IndexOf(']', nIndexOfMemberNameInFullString);

                            // A segment without a closing "]" is skipped.
                            if (nTempCloseParenthesisIndex != -1)
                            {
                                var value = memberFullName.Substring(nIndexOfMemberNameInFullString, (nTempCloseParenthesisIndex - nIndexOfMemberNameInFullString));
                                // A later full name below the same child segment adds nothing new.
                                if (!membersListCache.ContainsKey(value))
                                {
                                    membersListCache.Add(value, value);
                                    membersList.Add(value);
                                }
                            }
                        }
                    }
                }
            }

            return membersList;
        }

        #endregion

        #region Nested type: MemberListElements

        /// <summary>
        /// Kinds of content the member list can hold; None means an empty list.
        /// </summary>
        protected enum MemberListElements
        {
            None = 0,
            ReservedWords = 1,
            Dimensions = 2,
            Hierarchies = 3,
            MemberLevelNames = 4,
            MemberLevelIdentifiers = 5
        }

        #endregion
    }
}
