namespace TimbroDigitale.My {
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    internal static class MyProject {
        
        private static readonly global::TimbroDigitale.My.MyComputer m_ComputerObject = new global::TimbroDigitale.My.MyComputer();
        
        private static readonly global::TimbroDigitale.My.MyApplication m_AppObject = new global::TimbroDigitale.My.MyApplication();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static global::TimbroDigitale.My.MyComputer Computer {
            [global::System.Diagnostics.DebuggerHidden()]
            get {
                return m_ComputerObject;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static global::TimbroDigitale.My.MyApplication Application {
            [global::System.Diagnostics.DebuggerHidden()]
            get {
                return m_AppObject;
            }
        }
    }
}
