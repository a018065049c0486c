using System.Diagnostics;
using System.Windows.Forms;

namespace SeldeRia
{
    /// <summary>
    /// 大表提示: a scan of worksheet cells that runs longer than a few seconds asks the user once
    /// whether to go on. Start begins timing, IsScan tells whether the prompt is due, and
    /// IsScanContinue asks (only the first time) and gives the answer.
    /// </summary>
    public class ScanRangePrompt
    {
        /// <summary>
        /// How long a scan runs before the user is asked.
        /// </summary>
        public static int PromptAfterMilliseconds = 5000;

        private readonly Stopwatch watch = new Stopwatch();
        private bool? answer;

        public void Start()
        {
            answer = null;
            watch.Restart();
        }

        public bool IsScan()
        {
            return watch.IsRunning && watch.ElapsedMilliseconds >= PromptAfterMilliseconds;
        }

        public bool IsScanContinue(string sheetName, string address)
        {
            if (answer == null)
            {
                string text = string.Format("工作表 {0} 的区域 {1} 较大，扫描需要较长时间。是否继续扫描？", sheetName, address);
                answer = MessageBox.Show(text, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.Yes;
            }
            return answer.Value;
        }

        public void Finished()
        {
            watch.Stop();
        }
    }
}
