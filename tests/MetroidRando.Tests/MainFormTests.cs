/*
 * Drives frmMain through its internal controls against the synthetic ROM written to a fresh
 * temporary folder. The first test clicks Randomize twice with the same seed and options. It
 * expects the same bytes both times, different from the input, and a log holding the success line.
 * The second sets up a log released while still indented, then runs NormalGame with logging. It
 * expects the log to be only the rule line and the indent to be back at 0.
 */
using System.IO;
using Xunit;

namespace MetroidRando.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Randomize_WritesTheRomAndLogBesideTheOriginal_SameSeedSameBytes()
        {
            string romPath = WriteRom();
            string dir = Path.GetDirectoryName(romPath);

            byte[] first = null;
            for (int run = 0; run < 2; run++)
            {
                using (var form = new frmMain())
                {
                    // The button can only be selected once the form is shown, and PerformClick
                    // raises Click only on a selectable button.
                    form.Show();
                    form.txtRom.Text = romPath;
                    form.txtSeed.Text = "12345";
                    // This works because the combo box's DataSource holds the enum values
                    // themselves.
                    form.cboRules.SelectedItem = ItemPlacementRules.Advanced;
                    form.chkRandomizeMorph.Checked = true;
                    form.chkFasterScrolling.Checked = true;
                    form.chkNewRng.Checked = true;
                    form.chkWriteLog.Checked = true;
                    // The click handler runs synchronously, so the output files exist once this
                    // returns.
                    form.btnRandomize.PerformClick();
                }
                // The second run overwrites the file written by the first.
                byte[] written = File.ReadAllBytes(Path.Combine(dir, "game 12345.nes"));
                Assert.NotEqual(SyntheticRom.Build(), written);
                // On the first run this compares the bytes with themselves; on the second, with
                // the first run's bytes.
                Assert.Equal(first ?? written, written);
                first = written;
            }
            Assert.Contains("Item randomization succeeded!", File.ReadAllText(Path.Combine(dir, "game 12345.txt")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Randomize_NormalGameLog_StartsUnindentedAndLeavesNoIndent()
        {
            string romPath = WriteRom();
            string dir = Path.GetDirectoryName(romPath);
            // A previous holder released the log while still indented.
            RandoLog.TryObtainLog();
            // This leaves a nonzero indent behind the released log.
            RandoLog.IncreaseIndent();
            RandoLog.ReleaseLog();

            using (var form = new frmMain())
            {
                form.Show();
                form.txtRom.Text = romPath;
                form.txtSeed.Text = "7";
                form.cboRules.SelectedItem = ItemPlacementRules.NormalGame;
                form.chkWriteLog.Checked = true;
                form.btnRandomize.PerformClick();
            }
            // The rule line has no leading spaces and nothing else is logged.
            Assert.Equal("Item randomization rule: NormalGame" + System.Environment.NewLine, File.ReadAllText(Path.Combine(dir, "game 7.txt")));
            Assert.Equal(0, RandoLog.Indent);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes the synthetic ROM as "game.nes" in a new temporary folder.
        /// </summary>
        private static string WriteRom()
        {
            // A random folder name keeps runs apart, since the output names depend only on the
            // seed.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string romPath = Path.Combine(dir, "game.nes");
            File.WriteAllBytes(romPath, SyntheticRom.Build());
            return romPath;
        }
    }
}
