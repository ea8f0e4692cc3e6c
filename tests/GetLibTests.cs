using System;
using System.Data.Odbc;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace GetLib.Tests
{
    public class Plugin
    {
        public bool ShowForm(string[] inputParams)
        {
            return inputParams.Length == 2 && inputParams[1] == "b";
        }

        public object GetValue(object[] args)
        {
            return args[0] + "=" + args[1];
        }
    }

    public class GetLibTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "getlib-" + Guid.NewGuid());
        static readonly string PluginFile = typeof(Plugin).Assembly.Location;

        const string EncodedPass = "\u00B5\u0454\u00A4\u0490";

        static GetLibTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Dir);
        }

        static void SetPass(string encoded)
        {
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Quanefen\ARM_VZ").SetValue("LastDBPw", encoded);
        }

        [Fact]
        public void LoadLibFromFile_ShowForm_GetValue()
        {
            var lib = new GetLibClass();
            Assert.True(lib.LoadLibFromFile(PluginFile, "GetLib.Tests.Plugin"));
            Assert.True(lib.ShowForm("a;b"));
            Assert.False(lib.ShowForm("a,b"));
            Assert.Equal("Mass=P-1", lib.GetValue("Mass", "P-1"));
        }

        [Fact]
        public void LoadLibFromFile_MissingFile()
        {
            Assert.False(new GetLibClass().LoadLibFromFile(Path.Combine(Dir, "none.dll"), "GetLib.Tests.Plugin"));
        }

        [Theory]
        [InlineData("\u040F\u0405\u00A0\u2014\u0408\u00AC\u0451\u041C", "pass")]
        [InlineData(EncodedPass, "pass")]
        public void GetPass_Decodes(string encoded, string pass)
        {
            SetPass(encoded);
            Assert.Equal(pass, new GetLibClass().GetPass());
        }

        [Fact]
        public void LoadLibFromBase()
        {
            SetPass(EncodedPass);
            string db = Path.Combine(Dir, "lib.db");
            Directory.CreateDirectory(Dir);
            using (var conn = new OdbcConnection("Driver=Firebird/InterBase(r) driver; DbName=" + db))
            {
                conn.Open();
                new OdbcCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "library_dll.sql")), conn).ExecuteNonQuery();
                var cmd = new OdbcCommand("insert into LIBRARY_DLL (NAME, CONTENT) values (?, ?)", conn);
                cmd.Parameters.AddWithValue("@name", "plugin");
                cmd.Parameters.AddWithValue("@content", File.ReadAllBytes(PluginFile));
                cmd.ExecuteNonQuery();
            }
            var lib = new GetLibClass();
            Assert.True(lib.LoadLibFromBase(db, "plugin", "GetLib.Tests.Plugin"));
            Assert.Equal("Mass=P-1", lib.GetValue("Mass", "P-1"));
            Assert.False(lib.LoadLibFromBase(db, "unknown", "GetLib.Tests.Plugin"));
        }
    }
}
