using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Peldador.TransApplet80.AviVideo70
{
    /// <summary>
    /// A video file turned into one image per second. The decoding is handed to ffmpeg and ffprobe,
    /// run as programs.
    /// </summary>
    public class AviVideo70
    {
        private string videoFile = "";
        private bool status;
        private string message = "";
        private string imagesDir = "";
        private string[] frames = new string[0];

        /// <summary>
        /// Checks that the file exists and that ffprobe finds a video stream with a duration in it.
        /// </summary>
        public void setVideoFile(string file)
        {
            videoFile = file;
            status = false;
            frames = new string[0];
            if (!File.Exists(file))
            {
                message = "File does not exist: " + file + "\n";
                return;
            }
            string output;
            double seconds;
            if (run("ffprobe", "-v error -select_streams v:0 -show_entries format=duration -of csv=p=0 \"" + file + "\"", out output) != 0
                || !double.TryParse(output.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                message = "Not a readable video: " + file + "\n" + output;
                return;
            }
            status = true;
            message = "Video: " + file + ", " + seconds + " seconds\n";
        }

        public bool getVideoFileStatus() { return status; }
        public string getMessage() { return message; }
        public string getVideoFile() { return videoFile; }
        public string getVideoToImagesDir() { return imagesDir; }

        /// <summary>
        /// Writes one image per second of the video into dir, replacing the images of an earlier
        /// video.
        /// </summary>
        public bool setVideoToImagesDir(string dir)
        {
            imagesDir = dir;
            Directory.CreateDirectory(dir);
            foreach (string old in Directory.GetFiles(dir, "second_*.png"))
                File.Delete(old);
            string output;
            if (!status || run("ffmpeg", "-v error -y -i \"" + videoFile + "\" -vf fps=1 \"" + Path.Combine(dir, "second_%05d.png") + "\"", out output) != 0)
            {
                message = "Cannot turn the video into images.\n";
                frames = new string[0];
                return false;
            }
            frames = Directory.GetFiles(dir, "second_*.png").OrderBy(f => f, StringComparer.Ordinal).ToArray();
            return true;
        }

        public double getNumberOfSeconds()
        {
            return frames.Length;
        }

        /// <summary>
        /// The image of second i, as a copy, so that the file stays free.
        /// </summary>
        public Bitmap getBitmap(int i)
        {
            using (Bitmap b = new Bitmap(frames[i]))
                return new Bitmap(b);
        }

        private static int run(string program, string arguments, out string output)
        {
            try
            {
                var info = new ProcessStartInfo(program, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process p = Process.Start(info))
                {
                    var error = p.StandardError.ReadToEndAsync();
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    output += error.Result;
                    return p.ExitCode;
                }
            }
            catch (Exception e)
            {
                output = e.Message;
                return -1;
            }
        }
    }
}
