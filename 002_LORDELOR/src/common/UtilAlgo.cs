/*
 * Builds a breadth-first spanning tree of undirected nodes, rooted at an origin. The public
 * overloads copy the node set, remove the origin and start the layer search. Each recursive call
 * links every remaining node that is connected to a node of the current layer as a child of the
 * first such node found, then makes those children the next layer. The search stops when a layer
 * finds nothing or no nodes remain, so unreachable nodes stay out of the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR.common;
using LORDELOR.common.graph;

namespace LORDELOR.common
{
    public class UtilAlgo
    {
        private UtilAlgo() {
        }

        // graph

        public static TreeNode breadthSearch(UndirectedNode origin, UndirectedNode[] nodes) {
            List<UndirectedNode> list = new List<UndirectedNode>();
            foreach (UndirectedNode node in nodes) {
                list.Add(node);
            }
            return UtilAlgo.breadthSearch(origin, list);
        }
        public static TreeNode breadthSearch(UndirectedNode origin, List<UndirectedNode> nodes) {
            TreeNode root = new TreeNode(origin);
            List<UndirectedNode> remainings = new List<UndirectedNode>();
            List<TreeNode> actives = new List<TreeNode>();
            remainings.AddRange(nodes);
            // Keeps the origin from being attached as a child; if it is not in nodes, Remove does
            // nothing.
            remainings.Remove(origin);
            actives.Add(root);
            UtilAlgo.breadthSearch(actives, remainings);
            return root;
        }
        private static void breadthSearch(List<TreeNode> actives, List<UndirectedNode> remainings) {
            List<TreeNode> newActives = new List<TreeNode>();
            List<UndirectedNode> connected = new List<UndirectedNode>();
            bool newFound = false;
            foreach (TreeNode active in actives) { // iterate current neighbors
                foreach (UndirectedNode remaining in remainings) { // iterate all other (remaining) nodes
                    // The connected list stops a node reachable from two nodes of the same layer
                    // from being added twice.
                    if (active.Holder.isConnectedWith(remaining) && !connected.Contains(remaining)) { // found neaighbor
                        newFound = true;
                        connected.Add(remaining);
                        TreeNode newChild = new TreeNode(remaining, active);
                        active.addChild(newChild);
                        newActives.Add(newChild);
                        UtilAlgo.notifyChildrenUpwards(newChild);
                    }
                }
            }
            actives.Clear();
            actives.AddRange(newActives);
            foreach (UndirectedNode child in connected) {
                // Removed after the loops, because remainings is being enumerated inside them.
                remainings.Remove(child);
            }
            if (newFound && remainings.Count > 0) { // recursions per found layer
                UtilAlgo.breadthSearch(actives, remainings);
            }
        }
        private static void notifyChildrenUpwards(TreeNode addedChild) {
            // Starts at the grandparent, so the direct parent's AllChildren is not touched here.
            for (TreeNode parent = addedChild.Parent.Parent; parent != null;parent = parent.Parent) {
                parent.AllChildren.Add(addedChild);
            }
        }
    }
}
