using System;
using System.Collections.Generic;
using System.Xml;
using EncryptAndDecrypt;
namespace DAO
{
    /// <summary>
    /// Helpers shared by the DAO classes for ID allocation and lookups by encrypted attribute.
    /// </summary>
    class GLOBAL_METHOD
    {
        /// <summary>
        /// Returns the smallest gap above the first ID, else max+1, as six digits. Example: IDs
        /// 1,2,4 give "000003", IDs 1,2,3 give "000004", and no IDs give "000001". A file that
        /// cannot be read, or a stored ID that is missing or not a number, is thrown to the caller.
        /// </summary>
        public static string getNewID(string fileName,string IDName,string tagName)
        {
            try{
                // Lay ID moi bang cachs doc tat
                // B1: Sap xep mang ID theo thu tu tang dan
                // B2: Lay ID moi
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);

                
                List<int> IDlist = new List<int>();
                XmlNodeList xmlNodeList= xmlDocument.GetElementsByTagName(tagName);
                
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    IDlist.Add(int.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(
                        xmlNode.Attributes[IDName].Value)));
                }

                IDlist.Sort();
                int newID = 0;
                int i = 0;
                while(i < IDlist.Count - 1)
	            {
                    if (IDlist[i] + 1 != IDlist[i + 1])
                    {
                        newID = IDlist[i] + 1;
                        break;
                    }   
                    i++;
                }
                // Zero doubles as "no gap found"; IDs at or below zero could therefore bend the
                // result.
                if (newID == 0)
                {
                    if (IDlist.Count == 0)
                    {
                        newID = 1;
                    }
                    else
                    {
                        newID = IDlist[IDlist.Count - 1] + 1;
                    }
                }
                // D6 pads to six digits; values of a million or more simply get longer.
                return string.Format("{0:D6}",newID);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first node whose decrypted attribute equals the value, or null. Every node
        /// must carry the attribute.
        /// </summary>
        public static XmlNode GetNode(XmlNodeList  xmlNodeList, string xmlAttributeName, string xmlAttributeValue)
        {
            foreach (XmlNode xmlnode in xmlNodeList)
            {
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes[xmlAttributeName].Value) == xmlAttributeValue)
                {
                    return xmlnode;
                }
            }
            return null;
        }
        /// <summary>
        /// Searches only the first parent that matches; among its children the last match wins. A
        /// missing child attribute is skipped rather than thrown on.
        /// </summary>
        public static XmlNode GetNode(XmlNodeList xmlNodeList, string xmlParentAttributeName, string xmlParentAttributeValue
            , string xmlChildAttributeName, string xmlChildAttributeValue)
        {
            XmlNode node = null;
            foreach (XmlNode xmlnode in xmlNodeList)
            {
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes[xmlParentAttributeName].Value) 
                    == xmlParentAttributeValue)
                {
                    foreach (XmlNode childNode in xmlnode.ChildNodes)
                    {
                        if (childNode.Attributes != null && childNode.Attributes[xmlChildAttributeName] != null
                            && EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(childNode.Attributes[xmlChildAttributeName].Value)
                        == xmlChildAttributeValue)
                        {
                            node = childNode;
                        }
                    }
                    break;
                }
            }
            return node;
        }
    }
}
