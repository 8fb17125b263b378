/*
 * Scrambles and unscrambles whole files by moving bytes around inside small square blocks, and
 * saves the result beside the source file or in the temp folder. Encrypt and Decrypt walk the
 * buffer in row-major blocks of 16, 9 or 4 bytes, shrinking the block side as the end nears and
 * leaving a short tail unchanged. Decrypt applies Encrypt's four steps in reverse order, and both
 * derive block sizes only from the data length, so their blocks line up. SaveEncrypted and
 * SaveOutDecrypted read a file with StreamFile, transform it and write it out, while isEncrypted
 * and isAvi test the name for a dot-separated segment.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MultiLang;

namespace SOLREREX
{
    public class EncryptionClass
    {
        /// <summary>
        /// Both save methods pass this value to Encrypt and Decrypt, so files written by
        /// SaveEncrypted are read back with the same key.
        /// </summary>
        char key = 'e';

        /// <summary>
        /// Works in place: OutBuf is the same array as pIn, so the caller's buffer is changed and
        /// also returned. Only the first iDataSize bytes are touched, and an iDataSize of zero
        /// returns the buffer unchanged.
        /// </summary>
        public byte[] Encrypt(byte[] pIn, int iDataSize, char ucKey)
        {
			byte[] OutBuf = pIn;
			EncryptionKey	Key;
			int				i = 0, j, RangeSize, k;
			byte[]			SrcCube = new byte[5*5];
			byte[]			DstCube = new byte[5*5];

            // A fresh key on each call matters because Dimension is lowered while walking the data
            // and must start again at 2 (block side 4) for the next buffer.
            Key = new EncryptionKey();
			Key.Dimension		= 2;
			Key.HorizontalShift	= 3;
			Key.VerticalShift	= 3;
			Key.ucKey			= ucKey;

			while (i < iDataSize)
			{
				RangeSize = Key.Dimension + 2;
                // Shrinks the block until it ends before iDataSize; the >= also refuses a block
                // that would end exactly at the end, and the lowered Dimension stays for the rest
                // of the buffer. Trace for 40 bytes: blocks of 16 at 0 and 16; at 32, side 4 needs
                // 48 and side 3 needs 41, so side 2 covers 32..35; at 36, 40 >= 40 with Dimension
                // 0, so bytes 36..39 stay as they are.
                while ((i + RangeSize * RangeSize) >= iDataSize)
				{
                    // Dimension 0 means side 2, the smallest block; once even that does not fit,
                    // the remaining 1 to 4 bytes are left unscrambled, so a buffer of 4 bytes or
                    // fewer comes back unchanged.
                    if (Key.Dimension <= 0)
                    {
                        while (i < iDataSize)
                        {
                            OutBuf[i] = pIn[i];
                            i++;
                        }
                        return OutBuf;
                    }
					Key.Dimension--;
					RangeSize = Key.Dimension + 2;
				}

				// The block is copied out because each step reads one cube and writes the other,
				// so no step overwrites bytes it still has to read.
				for (k=0;	k < RangeSize * RangeSize; k++) SrcCube[k] = pIn[i+k];

				// Transpose
				for (j=0; j < RangeSize; j++) {
					for (k=0; k < RangeSize; k++) {
						// The byte at row k, column j moves to row j, column k.
						DstCube[j*RangeSize+k] = SrcCube[k*RangeSize+j];
					}
				}


				// Horizontal mirror
				for (j=0; j < RangeSize; j++) {
					for (k=0; k < RangeSize; k++) {
                        // Reverses each row: in a side-4 block, element 0 of a row takes element
                        // 3.
                        SrcCube[j * RangeSize + k] = DstCube[((j + 1) * RangeSize) - 1 - k];
					}
				}

				// Horizontal shift
				for (j=0; j < RangeSize; j++) {
					// Row j takes row j+3, wrapped by the loop below; with side 4, rows 0..3
					// receive old rows 3, 0, 1, 2, and with side 2 the two rows swap.
					int NewY = j+ Key.HorizontalShift;
					while (NewY >= RangeSize) NewY -= RangeSize;
					for (k=0; k < RangeSize; k++) {
						DstCube[j*RangeSize+k] = SrcCube[NewY*RangeSize+k];
					}
				}

				// Vertical shift
				for (j=0; j < RangeSize; j++) {
					// The same wrap applied to columns: column j takes column (j+3) mod side, and
					// the result ends in SrcCube, which the save loop writes out.
					int NewX = j+ Key.VerticalShift;
					while (NewX >= RangeSize) NewX -= RangeSize;
					for (k=0; k < RangeSize; k++) {
						SrcCube[k*RangeSize+j] = DstCube[k*RangeSize+NewX];
					}
				}

				// Save result
				for (k=0;k< RangeSize * RangeSize ;k++) {
					// Writes the block back at its own offsets and moves i past it for the next
					// outer pass.
					OutBuf[i]=SrcCube[k];
                    i++;
				}
			}

            return OutBuf;
		}

        /// <summary>
        /// Inverse of Encrypt, with the same in-place behaviour and the same block schedule, so a
        /// buffer passed through Encrypt and then Decrypt with the same length comes back as it
        /// was.
        /// </summary>
        public byte[] Decrypt(byte[] pIn, int iDataSize, char ucKey)
        {
            byte[] OutBuf = pIn;
            EncryptionKey Key;
            int i = 0, j, RangeSize, k;
            byte[] SrcCube = new byte[5 * 5];
            byte[] DstCube = new byte[5 * 5];

            Key = new EncryptionKey();
            Key.Dimension = 2;
            Key.HorizontalShift = 3;
            Key.VerticalShift = 3;
            Key.ucKey = ucKey;

            while (i < iDataSize)
            {
                RangeSize = Key.Dimension + 2;
                // Must match Encrypt's shrinking condition exactly; changing one without the other
                // makes the blocks stop lining up.
                while ((i + RangeSize * RangeSize) >= iDataSize)
                {
                    if (Key.Dimension <= 0)
                    {
                        while (i < iDataSize)
                        {
                            OutBuf[i] = pIn[i];
                            i++;
                        }
                        return OutBuf;
                    }
                    Key.Dimension--;
                    RangeSize = Key.Dimension + 2;
                }

                for (k = 0; k < RangeSize * RangeSize; k++) SrcCube[k] = pIn[i + k];

                /// Reverse Vertical shift
                for (j = 0; j < RangeSize; j++)
                {
                    // Undoes the vertical shift: column j gets back the column Encrypt moved away
                    // from it, (j-3) wrapped into 0..side-1; with side 4, columns 0..3 take 1, 2,
                    // 3, 0.
                    int NewX = j - Key.VerticalShift;
                    while (NewX < 0) NewX += RangeSize;
                    for (k = 0; k < RangeSize; k++)
                    {
                        DstCube[k * RangeSize + j] = SrcCube[k * RangeSize + NewX];
                    }
                }

                /// Reverse Horizontal shift
                for (j = 0; j < RangeSize; j++)
                {
                    // The row version of the same inverse step, with rows wrapped the same way.
                    int NewY = j - Key.HorizontalShift;
                    while (NewY < 0) NewY += RangeSize;
                    for (k = 0; k < RangeSize; k++)
                    {
                        SrcCube[j * RangeSize + k] = DstCube[NewY * RangeSize + k];
                    }
                }

                /// Reverse of horizontal mirror
                for (j = 0; j < RangeSize; j++)
                {
                    for (k = 0; k < RangeSize; k++)
                    {
                        // Reversing a row twice restores it, so Encrypt's mirror formula serves
                        // unchanged.
                        DstCube[j * RangeSize + k] = SrcCube[((j + 1) * RangeSize) - 1 - k];
                    }
                }

                /// transoposition is reversible operation	
                /// Transpose
                for (j = 0; j < RangeSize; j++)
                {
                    for (k = 0; k < RangeSize; k++)
                    {
                        // The result lands in SrcCube, which the save loop writes back.
                        SrcCube[j * RangeSize + k] = DstCube[k * RangeSize + j];
                    }
                }

                // Save result
                for (k = 0; k < RangeSize * RangeSize; k++)
                {
                    OutBuf[i] = SrcCube[k];
                    i++;
                }
            }

            return OutBuf;
        }

        /// <summary>
        /// Decrypts into one fixed temp file name that keeps the source extension, e.g.
        /// "clip.enc.avi" becomes "TempVendorMediaFile.avi" in the temp folder, so each call
        /// overwrites the last one. The path is returned even if writing fails, because the catch
        /// only releases the stream.
        /// </summary>
        public string SaveOutDecrypted(string fName)
        {
            FileInfo fi = new FileInfo(fName);
            string returnFName = Path.GetTempPath();
            returnFName += "TempVendorMediaFile" + fi.Extension;

        
            byte[] returnBytes;
            byte[] decryptBytes;
            
            returnBytes = StreamFile(fName);
            // Decrypt changes returnBytes in place, so both names refer to the same array.
            decryptBytes = Decrypt(returnBytes, returnBytes.Length, this.key);

            FileStream fs=null;
            try
            {
                fs = File.Open(returnFName, FileMode.Create);
                BinaryWriter sw = new BinaryWriter(fs);
                sw.Write(decryptBytes);
                sw.Flush();
                sw.Close();
            }
            catch
            {
                if (fs != null) fs.Dispose();
            }
            return returnFName;
        }

        /// <summary>
        /// True when any dot-separated segment of the whole string, directory parts included,
        /// equals "enc" exactly; the test is case-sensitive, so "ENC" is not found. isAvi below
        /// works the same way for "avi".
        /// </summary>
        public bool isEncrypted(string fName)
        {
            char[] delimiterChars = { '.' };

            bool encrypted = false;

            foreach (string strItem in fName.Split(delimiterChars))
            {
                if (strItem == "enc") encrypted = true;
            }
            return encrypted;
        }

        public bool isAvi(string fName)
        {
            char[] delimiterChars = { '.' };
            bool isAvi = false;
        
            
            
            foreach (string strItem in fName.Split(delimiterChars))
            {
                if (strItem == "avi") isAvi = true;
            }

            return isAvi;
        }

        /// <summary>
        /// Writes an encrypted copy beside the original and leaves the original as it is. Names
        /// that pass the same segment test as isEncrypted are refused with a message.
        /// </summary>
        public void SaveEncrypted(string fName)
        {
            char[] delimiterChars = {'.'};

            if (File.Exists(fName))
            {

                //
                // Check if it is encrypted already if so then no no
                //
                bool encrypted = false;

                foreach (string strItem in fName.Split(delimiterChars))
                {
                    if (strItem == "enc") encrypted = true;
                }
                if (encrypted)
                {
                    MessageBox.Show(ml.ml_string(82, "This file is already encrypted."));
                    return;
                }

                byte[] returnBytes;
                returnBytes = StreamFile(fName);

                byte[] outBytes;
                outBytes = Encrypt(returnBytes, returnBytes.Length, this.key);

                string outString = "";
                bool firstOne = true;
                // Inserts ".enc" after the first dot-separated part of the file name: "movie.avi"
                // becomes "movie.enc.avi", "a.b.c" becomes "a.enc.b.c", and "notes" becomes
                // "notes.enc".
                foreach (string strItem in Path.GetFileName(fName).Split(delimiterChars))
                {
                    if (firstOne) { outString = strItem + ".enc"; firstOne = false; }
                    else outString = outString + "." + strItem;
                }
                outString = Path.Combine(Path.GetDirectoryName(fName), outString);

                FileStream fs = null;
                try
                {
                    // FileMode.Create replaces an existing output file with the same name.
                    fs = File.Open(outString, FileMode.Create);
                    BinaryWriter sw = new BinaryWriter(fs);
                    sw.Write(outBytes);
                    sw.Flush();
                    sw.Close();
                }
                catch
                {
                    if (fs != null) fs.Dispose();
                }

            }
            else
            {
                MessageBox.Show(ml.ml_string(83, "The file you have chosen does not exsist."));
            }
        }

        /// <summary>
        /// Reads the whole file into one array sized from the stream length; on an exception it
        /// returns whatever buffer holds, which is null if the failure came before allocation.
        /// </summary>
        private byte[] StreamFile(string filename)
        {

            FileStream inStream = null;
            byte[] buffer = null;

            try
            {
                inStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                buffer = new byte[inStream.Length];
                inStream.Read(buffer, 0, Convert.ToInt32(inStream.Length));
                inStream.Close();
            }
            catch
            {
                if (inStream != null) inStream.Dispose();
            }


            return buffer;
        }

        /// <summary>
        /// Block parameters for Encrypt and Decrypt: the block side is Dimension+2, and the shifts
        /// move rows and columns by that many places, wrapped by the side.
        /// </summary>
        public class EncryptionKey
        {
            /// <summary>
            /// Dimension of scramble cube, real cube side = Dimension+2.
            /// </summary>
            public int Dimension = 2;

            /// <summary>
            /// Shift operation parameters
            /// </summary>
            public int HorizontalShift = 3;
            public int VerticalShift = 3;

            public char ucKey;

           
        }
    }
}
