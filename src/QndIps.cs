using System.Linq;

namespace MetroidRando
{
    /// <summary>
    /// Apply patch data by the standard.
    /// </summary>
    static class QndIps
    {
        // http://www.smwiki.net/wiki/IPS_file_format
        const int PatchStart = 5;

        // http://www.zophar.net/fileuploads/2/10672dxqhn/REF_IPS.txt
        public static bool ApplyPatch(byte[] ROM, byte[] patch)
        {
            // The 5-byte header is skipped without being checked.
            int iPatch = PatchStart;
            bool success = false;
            while (iPatch < patch.Length)
            {
                // The end marker is checked before each record, so a record whose 3 offset bytes
                // spell EOF is read as the end.
                bool eofHitThisCall = CheckForEof(patch, ref iPatch);
                if (eofHitThisCall)
                {
                    /* Patch successfully applied */
                    /* Note presence of content or lack thereof after EOF is ignored */
                    return true;
                }

                // Read Patch Record
                // http://www.zophar.net/fileuploads/2/10672dxqhn/REF_IPS.txt
                // $wxyz: three bytes $wx$yz for the patch offset
                // $1111: 2 bytes for the length of the patch
                //        if $0000, is RLE, patch length is found at $2222
                // $2222: 2 bytes for length of the RLE block
                int patchOffset, patchSize, patchSource;
                bool RLE;
                success = GetPatchRecord(patch, ref iPatch, out patchOffset,
                    out patchSize, out patchSource, out RLE);
                if (!success)
                {
                    /* Record did not contain enough data */
                    /* Ran out of data before EOF? Garbage in the middle of the patch? */
                    return false;
                }

                // This rejects a record running past the ROM. Earlier records have already been
                // written, so a false result can leave the ROM partly patched.
                if (patchOffset + patchSize > ROM.Length)
                {
                    /* Wrote outside of output ROM */
                    return false;
                }

                for (int i = 0; i < patchSize; i++)
                {
                    // Take byte from source or from single fill byte value (RLE)
                    // then write it in ROM data
                    ROM[patchOffset + i] = RLE
                        ? patch[patchSource]
                        : patch[patchSource + i];
                }
            }
            /* Final bit before EOF missing/incorrect */
            return false;
        }
        
        static bool CheckForEof(byte[] patch, ref int iPatch)
        {
            if (iPatch + 3 <= patch.Length)
            {
                var eof = patch[iPatch] == 'E' &&
                          patch[iPatch + 1] == 'O' &&
                          patch[iPatch + 2] == 'F';
                if (eof)
                {
                    iPatch += 3;
                }
                return eof;
            }
            return false;
        }

        /// <summary>
        /// Record layout: a 3-byte big-endian offset, then a 2-byte size. A size of 0 means RLE,
        /// followed by a 2-byte count and one fill byte. recordOffset advances past the record only
        /// when the data fits.
        /// </summary>
        static bool GetPatchRecord(byte[] patch, ref int recordOffset,
            out int patchOffset, out int patchSize, 
            out int patchSource, out bool RLE)
        {
            patchOffset = patchSize = patchSource = 0;
            RLE = false;
            var success = true;
            var expectedPositionAfterRecord = recordOffset + 5;
            success = expectedPositionAfterRecord <= patch.Length;
            if (success)
            {
                patchOffset = readint3(patch, recordOffset);
                recordOffset += 3;
                patchSize = readint2(patch, recordOffset);
                recordOffset += 2;
                RLE = patchSize == 0;
                if (RLE)
                {
                    expectedPositionAfterRecord += 2;
                    success = expectedPositionAfterRecord <= patch.Length;
                    if (success)
                    {
                        patchSize = readint2(patch, recordOffset);
                        recordOffset += 2;
                    }
                }
                patchSource = recordOffset;
                recordOffset += (RLE ? 1 : patchSize);
                success = recordOffset <= patch.Length;
            }
            return success;
        }

        static int readint3(byte[] data, int offset)
        {
            // Big-endian: bytes 01 02 03 give 0x010203.
            return (data[offset] << 16) | (data[offset + 1] << 8) | data[offset + 2];
        }

        
        static int readint2(byte[] data, int offset)
        {
            return (data[offset] << 8) | data[offset + 1];
        }
    }
}
