using System;
using System.Windows.Forms;
using Dravirix.Util;
using Dravirix.TextLab.Engine;
using Dravirix.WinApi;
using Dravirix.TextLab.App.Properties;

namespace Dravirix.TextLab.App {
    public class TextAction : Action {
        private const int maxLoops_CtrlC_GetText = 5;
        private const int maxWaitTime = 3000;
        private const int askPeriod = 300;
        private const int maxWaitTimeKeyRelease = 3000;

        public bool NeedChange { get; set; }
        public bool NeedCopy { get; set; }
        public bool NeedPaste { get; set; }
        public TextChangeProc TextChanger { get; set; }

        public TextAction() {
            NeedChange = true;
            NeedCopy = false;
            NeedPaste = false;
            ActionProc = CreateActionProc();
        }

        /// <summary>
        /// Retries focus-taking, Ctrl+C and the clipboard read together up to five times,
        /// swallowing each failure. Returns false with an empty string when every attempt fails,
        /// which the caller treats as no selection.
        /// </summary>
        private static bool WaitNotEmptyClipboardText(Options options, out string clipboardText) { // TakeFocus и SendCtrlC должны выполняться одним блоком, иначе может следившая за клавишами и отбиравшая фокус программа получить фокус...
            for (int i = 0; i < maxLoops_CtrlC_GetText; i++) {
                try {
                    options.Form.TakeFocus();
                    WindowsEx.SendCtrlC();
                    // Waits up to twice the polling period (600 ms) for non-empty text, checking
                    // every 300 ms.
                    clipboardText = WindowsEx.GetNotEmptyClipboardText(askPeriod * 2, askPeriod);
                    Trace.Debug("Waiting {0} success.", i);
                    return true;
                } catch {
                    Trace.Debug("try {0} fail", i);
                    continue;
                }
            }
            clipboardText = string.Empty;
            return false;
        }

        private static ActionProcedure CreateActionProc() {
            return (action, options) => {
                TextAction ta = (TextAction)action;
                try {
                    // ждем, пока пользователь отпустит клавиши - чтобы задействовать горячие клавиши
                    WindowsEx.WaitUntilModifierKeyPressed(maxWaitTimeKeyRelease, askPeriod);
                    Entry.BlockInput(true);
                    options.Form.PlaySound(Resources.Sound_1);
                    // сохраняем буфер обмена перед исполнением команд обработки
                    string savedClipboardText = WindowsEx.GetClipboardText(maxWaitTime, askPeriod);
                    Trace.Info("Text from Clipboard:" + Environment.NewLine + "{0}", savedClipboardText);
                    // очищаем буфер, чтобы определить, скопировано ли что-то в него по команде
                    WindowsEx.ClearClipboardText(maxWaitTime, askPeriod);
                    Trace.Debug("Clipboard is empty.");
                    // отбираем фокус
                    options.Form.TakeFocus(); // а то програмы могут застрять, ожидая сенса Modifier клавиш. Отбирать фокус обязательно, поскольку в других окнах выделеннный текст блокирует срабатывание ctrl+c
                    WindowsEx.SendCtrlC();
                    Trace.Info("Ctrl+C was sended and must be processed.");
                    // считываем выделенный текст
                    string srcText;
                    // Sends Ctrl+C again inside the retry loop, so the target window may receive
                    // more than one copy command.
                    if (!WaitNotEmptyClipboardText(options, out srcText)) {
                        Trace.Info("There is no selected text.");
                        if (!string.IsNullOrEmpty(savedClipboardText))
                            WindowsEx.SetClipboardText(savedClipboardText, maxWaitTime, askPeriod);
                        return;
                    }
                    Trace.Info("Text from Clipboard:" + Environment.NewLine + "{0}", srcText);
                    // запускаем обработку выделенного текста для получения новых текстов
                    string destText = "";
                    string copyText = "";
                    // Unregistered copies never run the changer on selections longer than the line
                    // limit. The selection is pasted back with the nag text appended instead.
                    if (!Registrator.IsRegistered && TextEngine.SplitLines(srcText).Length > MainForm.MaxLineRestriction) {
                        destText = srcText + MainForm.NagText(Resources.UsageTextFormat_RestrictedActions, Resources.NagTextFormat_RestrictedActions, MainForm.MaxLineRestriction);
                    } else {
                        // Interactive actions show a window, so input blocking and sound stop and
                        // focus returns here while the user works. Afterwards the block below
                        // waits for modifier keys again and takes focus back before pasting.
                        if (action.Interactive) { // если действие не простое, скрываем, чтобы не было ошибок при отправке ctrl+c и отпускания клавиш
                            Entry.BlockInput(false);
                            options.Form.StopSound();
                            options.Form.GetFocus();
                            // возвращаем обратно отброшенный фокус - при этом он может уйти в другой поток и выполнение TextAction приостоновиться, при получении им фокуса

                            Trace.Debug("Get Focus to TextLab.");
                        }
                        string prefix, suffix;
                        // Only the body goes to the changer. The split-off prefix and suffix are
                        // rejoined unchanged afterwards.
                        string srcTextBody = TextEngine.SplitHeaderAndFooter(srcText, out prefix, out suffix);
                        ta.TextChanger(srcTextBody, savedClipboardText, ref destText, ref copyText, ta, options);
                        destText = TextEngine.JoinHeaderAndFooter(destText, prefix, suffix);
                        if (action.Interactive) { // возвращаем фокус
                            WindowsEx.WaitUntilModifierKeyPressed(maxWaitTime, askPeriod);
                            Entry.BlockInput(true);
                            options.Form.PlaySound(Resources.Sound_1);
                            options.Form.TakeFocus();
                            Trace.Debug("Take Focus to editor.");
                        }
                    }
                    // устанавливаем измененный текст в буфер обмена и вставляем его на текущую позицию курсора
                    Trace.Info("Target text:" + Environment.NewLine + "{0}", destText);
                    // When NeedChange is false the selection stays in place, and only the
                    // clipboard step below runs.
                    if (ta.NeedChange) {
                        WindowsEx.SetClipboardText(destText, maxWaitTime, askPeriod);
                        Trace.Debug("Target text was setted in Clipboard.");
                        Trace.Debug("Modifier Keys was released. Send Ctrl+V");
                        WindowsEx.SendCtrlV();
                        // Gives the target application time to read the clipboard before it is
                        // overwritten with the final text.
                        WindowsEx.SleepWithDoEvents(options.DelayTimeout, askPeriod);
                        Trace.Info("Ctrl+V was sended and must be processed.");
                    }
                    // устанавливаем текст в буфер обмена, для дальнейшей вставки
                    string finalClipboardText = ta.NeedCopy ? copyText : savedClipboardText;
                    if (string.IsNullOrEmpty(finalClipboardText)) {
                        WindowsEx.ClearClipboardText(maxWaitTime, askPeriod);
                    } else {
                        WindowsEx.SetClipboardText(finalClipboardText, maxWaitTime, askPeriod);
                        Trace.Info("Copy text was setted:{0}{1}", Environment.NewLine, copyText);
                    }
                } catch (ExternalApplicationException ex) {
                    Entry.BlockInput(false);
                    options.Form.StopSound();
                    options.Form.GetFocus();
                    Messages.Error(options.Form, new Exception("External application failed.", ex));
                } catch (Exception ex) {
                    Entry.BlockInput(false);
                    options.Form.StopSound();
                    options.Form.GetFocus();
                    Messages.Error(options.Form, new Exception("Can't recieve input text.", ex));
                } finally {
                    Entry.BlockInput(false);
                    options.Form.StopSound();
                    options.Form.Hide();
                }
            };
        }
    }
}
