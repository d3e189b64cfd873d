using System;
using System.Collections;
using System.Collections.Specialized;

namespace BradeVel.Drivers.BEC_ADS
{
    /// <summary>
    /// Groups dotted variable names into a tree of CScope objects under one unnamed root scope, and
    /// remembers which scope each full name was placed in.
    /// </summary>
    public class CScopeAndVariables
    {
        private CScope m_RootScope = new CScope();
        private Hashtable m_VariablesAndScope = new Hashtable();
        private StringDictionary m_VariableFullNamesAndNames = new StringDictionary();
        /// <summary>
        /// Builds a new flat list on every read: the root first, then every descendant depth-first,
        /// each parent before its children.
        /// </summary>
        public ArrayList ScopeList
        {
            get {
                ArrayList scopeList = new ArrayList();
                scopeList.Add(m_RootScope);
                GetScopes(m_RootScope, scopeList);
                return scopeList;
            }
        }
        private void GetScopes(CScope scope, ArrayList allScopes)
        {
            foreach(DictionaryEntry entry in scope)
            {
                allScopes.Add(entry.Value);
                GetScopes((CScope)entry.Value, allScopes);
            }
        }
        /// <summary>
        /// For "A.B.x" this walks or creates scopes A and B under the root and adds x to B. Only
        /// scopes created by this call are returned in newScopes. An empty fullName throws on the
        /// first character check.
        /// </summary>
        public CScope GetScope(string fullName, out ArrayList newScopes)
        {
            newScopes = new ArrayList();
            CScope currentScope = m_RootScope;
            CScope scope;
            
            // Check for registers and get rid of the preceding .
            if (fullName[0] == '.')
            {
                // A name with a leading dot is kept at the root, stored under its name without the
                // dots, so ".R1" becomes "R1".
                currentScope.AddVariable(fullName, fullName.TrimStart('.'));
            }
            else
            {
                // parse the string and find the name of the global tags
                string[] scopes = fullName.Split('.');
                // parse the scoped tags till the last one and determine the scope collection.
                for(int index = 0; index < scopes.Length-1; index++)
                {
                    if (currentScope.Contains(scopes[index]))
                    {
                        currentScope = (CScope)currentScope[scopes[index]];
                    }
                    else
                    {
                        scope = new CScope(scopes[index], currentScope);
                        newScopes.Add(scope);
                        currentScope.Add(scopes[index], scope);
                        currentScope = scope;
                    }
                }
                // once we are in the correct scope determine the name of the variable and add it to the current scope.
                currentScope.AddVariable(fullName, scopes[scopes.Length-1]);
            }
            
            // The first scope recorded for a full name is kept, so calling again with the same
            // name neither throws nor moves it.
            if (!m_VariablesAndScope.ContainsKey(fullName))
                m_VariablesAndScope.Add(fullName, currentScope);
            
            return currentScope;
        }
    }
}
