namespace eBook.ServiceReference_NORRIVO {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Silverlight.ServiceReference", "4.0.0.0")]
    [System.Xml.Serialization.XmlSchemaProviderAttribute(null, IsAny=true)]
    public class ArrayOfXElement : object, System.Xml.Serialization.IXmlSerializable {
        
        private System.Collections.Generic.List<System.Xml.Linq.XElement> nodesList = new System.Collections.Generic.List<System.Xml.Linq.XElement>();
        
        public ArrayOfXElement() {
        }
        
        public virtual System.Collections.Generic.List<System.Xml.Linq.XElement> Nodes {
            get {
                return this.nodesList;
            }
        }
        
        public virtual System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public virtual void WriteXml(System.Xml.XmlWriter writer) {
            foreach (System.Xml.Linq.XElement node in this.nodesList) {
                ((System.Xml.Serialization.IXmlSerializable)(node)).WriteXml(writer);
            }
        }
        
        public virtual void ReadXml(System.Xml.XmlReader reader) {
            while ((reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    System.Xml.Linq.XElement node = new System.Xml.Linq.XElement("default");
                    ((System.Xml.Serialization.IXmlSerializable)(node)).ReadXml(reader);
                    this.Nodes.Add(node);
                }
                else {
                    reader.Skip();
                }
            }
        }
    }
}
