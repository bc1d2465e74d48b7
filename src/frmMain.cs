/*
 * Builds a randomized copy of a chosen ROM from a seed, a placement rule and option checkboxes.
 * The Randomize click checks the path and the seed, then stops if RandoLog.TryObtainLog fails.
 * Otherwise it runs CreateRandomizedRom and releases the log in finally, so an exception cannot
 * leave the log obtained. CreateRandomizedRom reads the bytes, configures an ItemRandomizer,
 * applies the chosen IPS patches and randomizes. It then writes the ROM beside the input, and the
 * log too when logging is on. RandomizationException, IOException and UnauthorizedAccessException
 * become message boxes; any other exception leaves the handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MetroidRando.Properties;

namespace MetroidRando
{
    /// <summary>
    /// The main window: picks the ROM, the seed and the options, and writes the randomized ROM.
    /// </summary>
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
            // SelectedItem is therefore an ItemPlacementRules value, which CreateRandomizedRom
            // casts directly.
            cboRules.DataSource = Enum.GetValues(typeof(ItemPlacementRules));
            // Random.Next returns a nonnegative int, so the default seed always passes the
            // int.TryParse check.
            txtSeed.Text = new Random().Next().ToString();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "NES ROM (*.nes)|*.nes|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtRom.Text = dialog.FileName;
                }
            }
        }

        private void btnRandomize_Click(object sender, EventArgs e)
        {
            int seed;
            // This only checks that the file exists; a read that fails later is reported through
            // the IOException or UnauthorizedAccessException catch.
            if (!File.Exists(txtRom.Text))
            {
                ShowMessage("Choose a ROM file first.");
                return;
            }
            // Negative seeds parse ("-5" becomes part of the output name), while "12.5" or a
            // number outside int range is rejected.
            if (!int.TryParse(txtSeed.Text, out seed))
            {
                ShowMessage("The seed must be a whole number.");
                return;
            }
            // This comes after the input checks, so rejected input never obtains the log.
            if (!RandoLog.TryObtainLog())
            {
                ShowMessage("A randomization is already running.");
                return;
            }
            try
            {
                CreateRandomizedRom(txtRom.Text, seed);
            }
            catch (Exception ex) when (ex is RandomizationException || ex is IOException || ex is UnauthorizedAccessException)
            {
                ShowMessage(ex.Message);
            }
            finally
            {
                RandoLog.ReleaseLog();
            }
        }

        /// <summary>
        /// Writes "name seed.nes" beside the ROM, and "name seed.txt" with the log when logged.
        /// Nothing is written when a patch or the randomization fails.
        /// </summary>
        private void CreateRandomizedRom(string romPath, int seed)
        {
            // The patches and the randomizer edit this in-memory copy, and the input file is never
            // rewritten.
            byte[] rom = File.ReadAllBytes(romPath);
            var randomizer = new ItemRandomizer();
            randomizer.PlacementRules = (ItemPlacementRules)cboRules.SelectedItem;
            randomizer.RandomizeMorph = chkRandomizeMorph.Checked;
            if (chkSwapElevators.Checked)
            {
                // The swap puts Norfair, and Ridley beyond it, behind the bomb floor of Kraid's
                // elevator shaft.
                randomizer.SpecifyBombRequiredAreas(GameArea.Norfair, GameArea.Ridley);
            }
            // The || chain short-circuits. The first patch that fails stops the later ones, and
            // the early return means the partly patched array is never written.
            if ((chkSwapElevators.Checked && !QndIps.ApplyPatch(rom, Resources.ElevatorSwapPatch))
                || (chkFasterScrolling.Checked && !QndIps.ApplyPatch(rom, Resources.FasterScrollingPatch))
                || (chkNewRng.Checked && !QndIps.ApplyPatch(rom, Resources.NewRng)))
            {
                ShowMessage("A patch could not be applied to this ROM.");
                return;
            }

            // Program.Debug forces a log even when the checkbox is off.
            bool logged = chkWriteLog.Checked || Program.Debug;
            // MainFormTests expects byte-identical output for the same seed and options.
            if (!randomizer.Randomize(rom, new Random(seed), logged))
            {
                ShowMessage("Item randomization failed.");
                return;
            }

            // For "game.nes" and seed 12345 this gives "game 12345.nes" in the same folder. The
            // input's extension is kept, and WriteAllBytes replaces an existing file of that name.
            string outPath = Path.Combine(Path.GetDirectoryName(romPath),
                Path.GetFileNameWithoutExtension(romPath) + " " + seed + Path.GetExtension(romPath));
            File.WriteAllBytes(outPath, rom);
            if (logged)
            {
                // ChangeExtension turns "game 12345.nes" into "game 12345.txt".
                File.WriteAllText(Path.ChangeExtension(outPath, ".txt"), RandoLog.GetLog());
            }
            // The status line changes only after a successful write.
            lblStatus.Text = "Wrote " + outPath;
        }

        private void ShowMessage(string text)
        {
            // The window title is used as the caption.
            MessageBox.Show(this, text, Text);
        }
    }
}
