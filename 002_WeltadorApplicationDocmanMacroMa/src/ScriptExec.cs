/*
 * Lets host code run VBScript or JavaScript through a COM script control, with two string-keyed
 * collections exposed to scripts as global objects. The constructor sets the defaults: UI allowed,
 * a 30-second timeout and VBScript. RunScript chooses the language, registers ScriptValues and
 * ClientScriptValues, then runs the script. AddCode, SetLanguage, SetTimeout and RunScript catch
 * failures, store the exception for GetLastException and return false, while Eval and Reset let
 * exceptions propagate. ScriptValues keeps ScriptValue entries in a Hashtable and can be filled
 * from a delimited attribute string.
 */
using System;
using System.Collections;
using Interop.MsScript;


namespace Weltador.Application.Docman.MacroManagement
{
    public class ScriptMgr
    {
        ScriptControlClass scriptControl;
        public ScriptValues ClientScriptValues;
        public ScriptValues ScriptValues;
        /// <summary>
        /// Holds only the most recent failure; successful calls never clear it, so an old exception
        /// can remain after later successes.
        /// </summary>
        private Exception LastException;

        public ScriptMgr()
        {
            scriptControl = new ScriptControlClass();
            ScriptValues = new ScriptValues();
            ClientScriptValues = new ScriptValues();
            scriptControl.AllowUI = true;
            // The control's Timeout is in milliseconds, so 30000 is 30 seconds, matching the
            // default that SetTimeout restores.
            scriptControl.Timeout = 30000;
            scriptControl.Language = "VBScript";
        }

        public bool AddCode(string sCode)
        {
            try
            {
                scriptControl.AddCode(sCode);

                return true;
            }
            catch (Exception oException)
            {
                LastException = oException;
                return false;
            }
        }

        public bool SetLanguage(string sScriptLanguage)
        {
            try
            {
                scriptControl.Language = sScriptLanguage;

                return true;
            }
            catch (Exception oException)
            {
                LastException = oException;
                return false;
            }
        }

        public bool SetTimeout(int nTimeout)
        {
            try
            {
                // nTimeout is in seconds: 5 becomes 5000 ms, and 0 restores the 30-second default.
                if (nTimeout != 0)
                {
                    scriptControl.Timeout = nTimeout * 1000;
                }
                else
                {
                    scriptControl.Timeout = 30000;
                }
                return true;
            }
            catch (Exception oException)
            {
                LastException = oException;
                return false;
            }
        }

        public bool RunScript(string sScript, string sType)
        {
            try
            {
                Object[] parameters;

                // An empty type falls back to VBScript; any other value is passed to the control
                // unchanged.
                if (sType == "")
                {
                    scriptControl.Language = "VBScript";
                }
                else
                {
                    scriptControl.Language = sType;
                }

                // Passing true adds the object's members to the script's global namespace as well
                // as the named object.
                scriptControl.AddObject("ScriptValues", ScriptValues, true);
                scriptControl.AddObject("ClientScriptValues", ClientScriptValues, true);

                // The comparison is exact. For "JavaScript", sScript is a procedure name called
                // with no arguments; for any other language it is executed as a statement.
                if (scriptControl.Language == "JavaScript")
                {
                    parameters = new Object[0];
                    scriptControl.Run(sScript, ref parameters);
                }
                else
                {
                    scriptControl.ExecuteStatement(sScript);
                }

                return true;
            }
            catch (Exception oException)
            {
                LastException = oException;
                return false;
            }
        }

        public Object Eval(string sExp)
        {
            return scriptControl.Eval(sExp);
        }

        public void Reset()
        {
            scriptControl.Reset();
        }

        public Exception GetLastException()
        {
            return LastException;
        }
    }

    /// <summary>
    /// Pairs a key with an arbitrary value so scripts can read both through one object.
    /// </summary>
    public class ScriptValue
    {
        private string key;
        private Object value;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public Object Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    public class ScriptValues
    {
        private Hashtable scriptValues;

        public ScriptValues()
        {
            scriptValues = new Hashtable();
        }

        public ScriptValue Add(string key, object value)
        {
            ScriptValue oValue = new ScriptValue();
            oValue.Key = key;
            oValue.Value = value;
            // Hashtable.Add throws on a duplicate or null key, and this method does not catch it.
            scriptValues.Add(key, oValue);
            return oValue;
        }

        /// <summary>
        /// Splits on ASCII record separator (30) between pairs and unit separator (31) between key
        /// and value. For example, "a␟1␞b␟2␞" loses its trailing separator and adds a="1" and
        /// b="2". Any exception returns false, but pairs added before the failure are kept.
        /// </summary>
        public bool AddAttrs(string attributeString)
        {
            string[] fieldArray, varArray;
            string recordSeperator = Char.ConvertFromUtf32(30);
            string keyValueSeperator = Char.ConvertFromUtf32(31);
            char[] splitTermR, splitTermU;
            splitTermR = new char[1];
            splitTermU = new char[1];

            try
            {
                // An empty input makes Substring throw, so the method returns false.
                if (attributeString.Substring(attributeString.Length - 1, 1).Equals(recordSeperator))
                {
                    attributeString = attributeString.Substring(0, attributeString.Length - 1);
                }

                splitTermR[0] = recordSeperator[0];
                splitTermU[0] = keyValueSeperator[0];
                fieldArray = attributeString.Split(splitTermR);

                for (int i = 0; i < fieldArray.Length; i++)
                {
                    varArray = fieldArray[i].Split(splitTermU);
                    // A field without a unit separator throws on varArray[1]. Parts after the
                    // second one are ignored, and values are stored as strings.
                    Add(varArray[0], varArray[1]); //Key,Value
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the same count as Count(), typed as long.
        /// </summary>
        public long GetCount()
        {
            return scriptValues.Count;
        }

        public int Count()
        {
            return scriptValues.Count;
        }

        public ScriptValue Item(string key)
        {
            // A missing key yields null rather than an exception.
            return (ScriptValue)scriptValues[key];
        }

        public void Remove(string key)
        {
            // Removing a key that is absent has no effect.
            scriptValues.Remove(key);
        }

        public bool RemoveAll()
        {
            try
            {
                scriptValues.Clear();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
