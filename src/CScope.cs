/*
 * Builds a tree of named scopes, where each scope is a ListDictionary whose entries are child
 * scopes keyed by name. A parent link lets FullName walk upward to form a dotted path. Each scope
 * also records its own variables as short name to full name pairs.
 */
using System.Collections.Specialized;
using System.Text;

namespace BradeVel.Drivers.BEC_ADS
{
    public class CScope : ListDictionary
    {
        protected string m_Name = string.Empty;
        private CScope m_Parent;
        StringDictionary m_VariableNames = new StringDictionary();
        public CScope(string name)
        {
            m_Name = name;
        }
        public CScope()
        {
        }
        public CScope(string name, CScope parent)
        {
            m_Parent = parent;
            m_Name = name;
        }
        public string FullName
        {
            // Walks from this scope up to the root, prepending each name; e.g. an unnamed root,
            // then "Main", then "Sub" yields "Main.Sub", with empty names skipped so no leading
            // dot appears.
            get {
                StringBuilder newName = new StringBuilder();
                CScope scope = this;
                while(scope != null)
                {
                    if (scope.Name.Length != 0)
                    {
                        if (newName.Length != 0)
                            newName.Insert(0, ".");
                        newName.Insert(0, scope.Name);
                    }
                    scope = scope.m_Parent;
                }
                return newName.ToString();
            }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        /// <summary>
        /// The first full name registered under a short name is kept; later duplicates, including
        /// ones differing only in case, are ignored.
        /// </summary>
        public void AddVariable(string fullName, string scopedName)
        {
            if (!m_VariableNames.ContainsKey(scopedName))
                m_VariableNames.Add(scopedName, fullName);
        }
        /// <summary>
        /// This hides the non-virtual ListDictionary.Clear, so it runs only when called through a
        /// CScope reference.
        /// </summary>
        public void Clear()
        {
            base.Clear();

            foreach (ListDictionary scope in this)
                scope.Clear();
        }
    }
}
