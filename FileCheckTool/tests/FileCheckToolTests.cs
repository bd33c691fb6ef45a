using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace FileCheckTool.Tests
{
    /// <summary>
    /// 在临时目录中放入 FileCheckTool.exe 的副本和测试写的 FileConfing.xml，用 mono 运行它
    /// </summary>
    public class FileCheckToolTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FileCheckTool_" + Guid.NewGuid().ToString("N"));

        public FileCheckToolTests()
        {
            Directory.CreateDirectory(dir);
            string exe = typeof(FileCheckToolTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "FileCheckToolExe").Value;
            File.Copy(exe, Path.Combine(dir, "FileCheckTool.exe"));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private void WriteConfig(params string[] files)
        {
            File.WriteAllText(Path.Combine(dir, "FileConfing.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<FileConfing>\n  <Files>\n" + string.Concat(files) + "  </Files>\n</FileConfing>\n");
        }

        private static string Entry(string filePath, string txtPath, string needCheck)
        {
            return "    <File FilePath=\"" + filePath + "\" TxtPath=\"" + txtPath + "\" NeedCheck=\"" + needCheck + "\" />\n";
        }

        private string Run()
        {
            var psi = new ProcessStartInfo("mono", "FileCheckTool.exe")
            {
                WorkingDirectory = dir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                UseShellExecute = false,
            };
            psi.Environment["MONO_IOMAP"] = "all";
            psi.Environment["LANG"] = "C.UTF-8";
            using (var p = Process.Start(psi))
            {
                p.StandardInput.WriteLine();
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000), "FileCheckTool did not exit");
                return output;
            }
        }

        private string Md5Of(string relativePath)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(File.ReadAllBytes(Path.Combine(dir, relativePath)));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        [Fact]
        public void WritesOneLinePerCheckedFileInConfigOrder()
        {
            Directory.CreateDirectory(Path.Combine(dir, "scripts"));
            File.WriteAllText(Path.Combine(dir, "scripts", "boot.js"), "console.log('boot');\n");
            File.WriteAllText(Path.Combine(dir, "main.dat"), "数据 123");
            WriteConfig(
                Entry(@"scripts\boot.js", "scripts/boot.js", "True"),
                Entry("absent.dll", "absent.dll", "False"),
                Entry("main.dat", "main.dat", "true"));

            string output = Run();

            Assert.Contains("生成完成", output);
            string expected = "scripts/boot.js:" + Md5Of("scripts/boot.js") + "\r\n"
                + "main.dat:" + Md5Of("main.dat") + "\r\n";
            Assert.Equal(expected, File.ReadAllText(Path.Combine(dir, "MD5.txt")));
        }

        [Fact]
        public void ChecksAFileThatIsOpenInAnotherProcess()
        {
            // 正在运行的程序文件只能以只读方式打开
            File.Copy("/bin/sleep", Path.Combine(dir, "busy.bin"));
            WriteConfig(Entry("busy.bin", "busy.bin", "True"));

            using (Process busy = Process.Start(Path.Combine(dir, "busy.bin"), "60"))
            {
                try
                {
                    string output = Run();

                    Assert.Contains("生成完成", output);
                    Assert.Equal("busy.bin:" + Md5Of("busy.bin") + "\r\n", File.ReadAllText(Path.Combine(dir, "MD5.txt")));
                }
                finally
                {
                    busy.Kill();
                    busy.WaitForExit();
                }
            }
        }

        [Fact]
        public void MissingConfigIsReportedAndNothingIsWritten()
        {
            string output = Run();

            Assert.Contains("配置文件不存在", output);
            Assert.False(File.Exists(Path.Combine(dir, "MD5.txt")));
        }

        [Fact]
        public void MissingCheckedFileStopsTheRunBeforeMd5IsWritten()
        {
            File.WriteAllText(Path.Combine(dir, "present.txt"), "here");
            WriteConfig(
                Entry("present.txt", "present.txt", "True"),
                Entry("gone.txt", "gone.txt", "True"));

            string output = Run();

            Assert.Contains("文件不存在", output);
            Assert.False(File.Exists(Path.Combine(dir, "MD5.txt")));
        }
    }
}
