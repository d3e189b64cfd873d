/*
 * A symbol variable that also remembers its dotted full name and the CScope holding it.
 * SetNameAndScope sets both and derives the short Name from the full name.
 */
using System;

namespace BradeVel.Drivers.BEC_ADS
{
    public class CScopedSymbolVariable : CSymbolVariable
    {
        private string m_Fullname;
        private CScope m_Scope;
        public void SetNameAndScope(string fullname, CScope scope)
        {
            m_Scope = scope;
            m_Fullname = fullname;
            // Takes the second dot segment when there is one, e.g. "A.B.C" gives "B" and "X" gives
            // "X".
            string[] name = fullname.Split('.');
            if (name.Length > 1)
                Name = name[1];
            else
                Name = name[0];
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public string Fullname
        {
            get { return m_Fullname; }
        }
        public CScope Scope
        {
            get { return m_Scope; }
            set { m_Scope = value; }
        }
    }
}
