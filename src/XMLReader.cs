/*
 * Reads values from a parsed XML tree built from nested hashes and arrays, using a path of
 * segments split on '>'. A key that names a list makes the next segment an integer index into that
 * list. An index step is the only way the walk enters a child node. For example, "items>0>name"
 * reads list `items`, takes element 0, then reads its key `name`. The typed getters cast the
 * result with `as`, so a wrong type gives null.
 */
using UnityEngine;

[System.Serializable]
public class XMLNode :  Boo.Lang.Hash
{
    public XMLNode()
    {
    }
    
    public virtual XMLNodeList GetNodeList(string path)
    {
        var obj = GetObject(path);
        
        return obj as XMLNodeList;
    }
    
    public virtual XMLNode GetNode(string path)
    {
        var obj = GetObject(path);
        
        return obj as XMLNode;
    }
    
    public virtual string GetValue(string path)
    {
        var obj = GetObject(path);
        
        return obj as string;
    }
    
    private object GetObject(string path)
    {

        string[] split = path.Split('>');
    
        XMLNode node = this;
                
        XMLNodeList nodeList = null;
        
        bool isList = false;
        
        object obj = null;
        
        for (int i = 0; i < split.Length; i++)
        {
            if(isList)
            {
                obj = node;
            
                // A segment that is not an integer makes `int.Parse` throw.
                int index = int.Parse(split[i]);
                node = nodeList[index] as XMLNode;
                isList = false;
            }
            else
            {
                obj = node[split[i]];
            
                // For a list, the walk waits for the next segment to index into it.
                if(obj is XMLNodeList)
                {
                    nodeList =  obj as XMLNodeList;
                    isList = true;
                }
                else
                {                  
                    // Any value that is not a list ends the walk and is returned, even a child
                    // node. If path segments remain, the walk logs the prefix it reached, which
                    // begins with '>'.
                    if(i != split.Length-1)
                    {
                        string newPath = string.Empty;
                        
                        for (int j = 0; j <= i; j++)
                        {
                            newPath = newPath + ">" + split[j];   
                        }
                        
                        Debug.Log(path + " was missing key: " + newPath);
                    }

                    return obj;                    
                }
            }
        }

        // A path that ends on a list key returns the list. A path that ends on an index returns
        // that element.
        if(isList)
        {
            return nodeList;        
        }
        else
        {
            return node;
        }
    }

}

[System.Serializable]
public class XMLNodeList :  UnityScript.Lang.Array
{   
    public XMLNodeList()
    {
    }
}
