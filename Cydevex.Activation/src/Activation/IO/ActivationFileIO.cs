/*
 * Saves, loads and deletes activation data as an encrypted text file at the configured path. Each
 * operation reads the path from the shared config at call time. Save turns the data into a string,
 * encrypts it with EncodeKey and writes it. Load reverses that, so both sides must use the same
 * key. Failures are logged and reported as null or false instead of being thrown.
 */
using System;
using System.IO;
using System.Text;
using Serilog;
using static Cydevex.JukeDoX.LoggerExtensions;

namespace Cydevex.Activation.IO
{
    internal class ActivationFileIO : IActivationIO
    {
        private readonly IActivationConfig conf;

        public ActivationFileIO(IActivationConfig _conf)
        {
            conf = _conf;
        }

        /// <summary>
        /// Returns null when the file is missing, and also when reading, decrypting or parsing
        /// throws, so callers cannot tell these cases apart.
        /// </summary>
        public ActivationData Load()
        {
            string path = conf.ActivationFilePath;
            if (File.Exists(path))
            {
                try
                {
                    // The true argument lets a byte order mark in the file override the UTF-8
                    // default.
                    using (var reader = new StreamReader(path, Encoding.UTF8, true))
                    {
                        string text = Cipher.DecryptString(reader.ReadToEnd(), conf.EncodeKey);
                        return ActivationData.FromString(text);
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Here().Error(ex, "");
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true once the encrypted text is written; any exception from directory creation,
        /// encryption or writing is logged and gives false.
        /// </summary>
        public bool Save(ActivationData data)
        {
            string path = conf.ActivationFilePath;
            try
            {
                // Creates the parent folder first, so the first save works on a fresh machine.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // FileMode.Create truncates an existing file, so each save replaces the whole
                // previous content.
                using (var writer = new StreamWriter(new FileStream(path, FileMode.Create), Encoding.UTF8))
                {
                    string encText = Cipher.EncryptString(data.ToString(), conf.EncodeKey);
                    writer.Write(encText);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Returns false both when there is no file to delete and when deletion throws.
        /// </summary>
        public bool Delete()
        {
            string fp = conf.ActivationFilePath;
            try
            {
                if (File.Exists(fp))
                {
                    File.Delete(fp);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return false;
            }
        }
    }
}
