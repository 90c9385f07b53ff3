/*
 * Makes a text action that pipes the body of the selected text through an external program and
 * uses the program's output as the replacement. The prefix and suffix split off by the text engine
 * are rejoined around that output. Any failure is rethrown as an external-application error.
 */
using System;
using Dravirix.Util;

using Dravirix.TextLab.Engine;

namespace Dravirix.TextLab.App {
    public class ExternalAction : TextAction {
        public ExternalAction() {
            External = true;
            TextChanger = CreateActionProc();
        }

        public static string ExternalProcess(string appPath, string appArguments, string text, int timeout) {
            string prefix, suffix;
            string srcBody = TextEngine.SplitHeaderAndFooter(text, out prefix, out suffix);
            string destBody = WindowsEx.ExtProgramProcess(appPath, appArguments, srcBody, timeout);
            return TextEngine.JoinHeaderAndFooter(destBody, prefix, suffix);
        }

        /// <summary>
        /// One lambda is shared by all instances: it is created on the first construction and
        /// reused by later ones.
        /// </summary>
        private static TextChangeProc dtp;

        private static TextChangeProc CreateActionProc() {
            if (dtp == null) {
                dtp =
                    (string sourceText, string pasteText, ref string targetText, ref string copyText, TextAction action, Options options) => {
                        try {
                            // Interactive actions pass Int32.MaxValue as the timeout, so the
                            // program can run for as long as the user needs.
                            targetText = ExternalProcess(action.ExternalPath, action.ExternalArgs, sourceText, action.Interactive ? Int32.MaxValue : action.ExternalTimeout);
                        } catch (Exception ex) {
                            throw new ExternalApplicationException("External application failed.", ex);
                        }
                    };
            }
            return dtp;
        }
    }
}
