// Stand-in for the third-party Geekees.Common.Controls tree view, which no package registry
// serves. It keeps the tree of nodes that MultiLevelPages builds its menu from; it renders
// nothing (the widget keeps it hidden).
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Geekees.Common.Controls
{
   public class ASTreeViewNode
   {
      private readonly List<ASTreeViewNode> childNodes = new List<ASTreeViewNode>();

      /// <summary>
      /// The text and image are what a rendered tree would show; this one keeps only the value.
      /// </summary>
      public ASTreeViewNode(string text, string value, string imageUrl)
      {
         this.NodeValue = value;
      }

      public string NodeValue { get; set; }

      public List<ASTreeViewNode> ChildNodes
      {
         get { return this.childNodes; }
      }

      public void AppendChild(ASTreeViewNode node)
      {
         this.childNodes.Add(node);
      }
   }

   public class ASTreeView : Control
   {
      private readonly ASTreeViewNode rootNode = new ASTreeViewNode(string.Empty, string.Empty, string.Empty);

      public ASTreeViewNode RootNode
      {
         get { return this.rootNode; }
      }

      public string RootNodeValue
      {
         get { return this.rootNode.NodeValue; }
         set { this.rootNode.NodeValue = value; }
      }
   }
}
