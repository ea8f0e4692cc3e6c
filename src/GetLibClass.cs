using System;
using System.IO; 
using Microsoft.Win32;
using System.Data.Odbc;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

namespace GetLib
{
    [Guid("BBA840A2-39E5-4635-89DD-9DD558C13507")]
    [ComVisible(true)]
    [ProgId("GetLibARMVZ")]
    public class GetLibClass
    {
        public object mainClassInstance = null;
        public MethodInfo mainClassShowForm = null;
        public MethodInfo mainClassGetValue = null;
        //методы
        //1) загрузка библиотеки с диска
        public bool LoadLibFromFile(string file, string className)
        {           
            try
            {
                FileStream FStream = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);              
                BinaryReader BReader = new BinaryReader(FStream);
                Assembly assembly = Assembly.Load(BReader.ReadBytes((int)FStream.Length));
                CreateInstance(ref assembly, className);
                return true;
            }
            catch {
                return false;
            }
        }

        //б) загрузка из БД
        public bool LoadLibFromBase(string baseLocation, string libName, string className)
        {
            string LocalConnStr = "Driver=Firebird/InterBase(r) driver; Uid=SYSDBA; Pwd=" + GetPass() + "; DbName=" + baseLocation;

            using (OdbcConnection conn = new OdbcConnection(LocalConnStr))
            {
                try
                {
                    conn.Open();
                    OdbcCommand cmd;
                    cmd = new OdbcCommand((string)("select \"CONTENT\" from LIBRARY_DLL" +
                      "  where NAME=?"), conn);
                    cmd.Parameters.AddWithValue("@name", libName);
                    OdbcDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        byte[] dataArray = (byte[])reader[0];
                        BinaryReader BReader = new BinaryReader(new MemoryStream(dataArray));
                        Assembly asm = Assembly.Load(BReader.ReadBytes(dataArray.Length));
                        CreateInstance(ref asm, className);
                        return true;
                    }
                    else
                        return false;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    if (e.InnerException != null)
                        MessageBox.Show(e.InnerException.Message);
                    return false;
                }
            }
        }
        
        private void CreateInstance(ref Assembly assembly, string className)
        {
            try
            {
                Type mainClassType = assembly.GetType(className);
                mainClassInstance = Activator.CreateInstance(mainClassType);
                mainClassShowForm = mainClassType.GetMethod("ShowForm");
                mainClassGetValue = mainClassType.GetMethod("GetValue");
            }
            catch (Exception e)
            {
                TargetInvocationException tie = new TargetInvocationException(e);
                MessageBox.Show(e.Message);
                MessageBox.Show("Show_form_Get " + tie.InnerException);
                
             }
        }

        public bool ShowForm(string inputParams)
        {
            try
            {
                return (bool)mainClassShowForm.Invoke(mainClassInstance, new object[1] { inputParams.Split(';') });
            }
            catch (Exception e)
            {
                TargetInvocationException tie = new TargetInvocationException(e);
                MessageBox.Show("Show_form_Get " + tie.InnerException);
                return false;
            }
        }

        public string GetValue(string AttribName, string PartNum)
        {
            return mainClassGetValue.Invoke(mainClassInstance, 
                new object[1] { new object[2] { AttribName, PartNum } }).ToString();
        }

        private static Encoding _enc1251 = Encoding.GetEncoding(1251); //кодировка

        public string GetPass()
        {
            string _pass = Registry.LocalMachine.OpenSubKey("SOFTWARE", false).OpenSubKey("Quanefen", false).OpenSubKey("ARM_VZ", false).GetValue("LastDBPw").ToString();
            string end_pass = "KEY123";
            int modulo = end_pass.Length;
            char[] res = new char[_pass.Length];
            int rej = 0;
            for (int i = 0; i < _pass.Length; i++)
            {
                rej = (i % modulo) + 1 == 6 ? 0 : ((i % modulo) + 1);
                res[i] = Convert.ToChar(GetCharCode(_pass[i]) - GetCharCode(end_pass[rej]));                
            }

            string res_2 = new string(res);

            if (res_2.IndexOf("Jdoe") == 0)
            {
                return res_2.Replace("Jdoe", "");
            }
            else
                return res_2;

        }


        public static byte GetCharCode(char c)
        {
            byte[] _b = _enc1251.GetBytes(new char[1] { c });
            return _b[0];
        }
        //class GetLibClass
    }
}
