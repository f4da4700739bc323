/*
 * Node is an empty common base for three graph shapes. SimpleNode links data through predecessor
 * and follower lists and picks random neighbours through UtilRandom.Generator. TreeNode builds a
 * tree over UndirectedNode holders and finds the chain of tree nodes down to a holder. ProbNode
 * walks a chain where each step picks a follower by weighted chance, skipping followers whose
 * condition delegate fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.common.graph
{
    public class Node
    {
        public Node()
        {

        }
    }

    public class SimpleNode<T> : Node
    {
        public T data;

        /// <summary>
        /// Links are one-way: adding a follower here does not register this node as that follower's
        /// predecessor, so callers connect both ends themselves.
        /// </summary>
        private List<SimpleNode<T>> predecessors;
        private List<SimpleNode<T>> followers;

        public int PredecessorCount
        {
            get { return predecessors.Count; }
        }

        public int FollowerCount
        {
            get { return followers.Count; }
        }

        public SimpleNode(T data) : base()
        {
            this.data = data;

            predecessors = new List<SimpleNode<T>>();
            followers = new List<SimpleNode<T>>();
        }

        public void addPredecessor(SimpleNode<T> node)
        {
            predecessors.Add(node);
        }

        public void addFollower(SimpleNode<T> node)
        {
            followers.Add(node);
        }

        public List<SimpleNode<T>> getPredecessors()
        {
            // Returns a new list holding the same node objects, so adding or removing entries in
            // the result leaves this node's links as they are.
            List<SimpleNode<T>> retList = new List<SimpleNode<T>>();
            foreach (SimpleNode<T> pred in predecessors)
            {
                retList.Add(pred);
            }
            return retList;
        }

        public List<SimpleNode<T>> getFollowers()
        {
            List<SimpleNode<T>> retList = new List<SimpleNode<T>>();
            foreach (SimpleNode<T> follower in followers)
            {
                retList.Add(follower);
            }
            return retList;
        }

        public SimpleNode<T> getRandomPredecessor()
        {
            // Null is returned when there are no predecessors, while getRandomFollower returns
            // this node in that case.
            SimpleNode<T> pred = null;

            if (predecessors.Count > 0)
            {
                // Next(count) yields 0 to count minus 1, giving each entry the same chance; a node
                // added twice is twice as likely.
                pred = predecessors.ElementAt(UtilRandom.Generator.Next(predecessors.Count));
            }

            return pred;
        }

        public SimpleNode<T> getRandomFollower()
        {
            SimpleNode<T> follower;

            if (followers.Count > 0)
            {
                follower = followers.ElementAt(UtilRandom.Generator.Next(followers.Count));
            }
            else
            {
                // With no followers the node stays on itself, so a walk that keeps calling
                // getRandomFollower ends in place instead of getting null.
                follower = this;
            }

            return follower;
        }
    }

    public class TreeNode : Node
    {
        /// <summary>
        /// All children down the tree used in convenience.
        /// They actually may contain a list of tree nodes that
        /// holds TreeNodes that are contained in its children.
        /// </summary>
        public List<TreeNode> AllChildren;

        public List<TreeNode> Children;
        public TreeNode Parent;
        /// <summary>
        /// The graph node this tree node stands for; the lookups compare it by reference.
        /// </summary>
        public UndirectedNode Holder;

        public bool IsRoot
        {
            get { return Parent == null; }
        }

        /// <summary>
        /// True if the tree node has no children.
        /// </summary>
        public bool IsLeaf
        {
            get { return Children.Count == 0; }
        }

        public int ChildCount
        {
            get { return Children.Count; }
        }

        public TreeNode() : base()
        {
            init(null, null, new List<TreeNode>());
        }

        public TreeNode(UndirectedNode holder) : base()
        {
            init(holder, null, new List<TreeNode>());
        }

        public TreeNode(UndirectedNode holder, TreeNode parent) : base()
        {
            init(holder, parent, new List<TreeNode>());
        }

        /// <summary>
        /// Uses the given list itself as Children, while AllChildren starts empty and so holds none
        /// of those children until addChild is called.
        /// </summary>
        public TreeNode(TreeNode parent, List<TreeNode> children) : base()
        {
            init(null, parent, children);
        }

        private void init(UndirectedNode holder, TreeNode parent, List<TreeNode> children)
        {
            this.Holder = holder;
            this.Parent = parent;
            this.Children = children;
            this.AllChildren = new List<TreeNode>();
        }

        /// <summary>
        /// Appends the given child to the children.
        /// </summary>
        public void addChild(TreeNode child)
        {
            // Adds the child to both lists but does not set child.Parent; callers pass the parent
            // through the constructor.
            Children.Add(child);
            AllChildren.Add(child);
        }

        public bool holderInChildren(UndirectedNode holder)
        {
            return holderInSet(holder, Children);
        }

        public bool holderInAllChildren(UndirectedNode holder)
        {
            return holderInSet(holder, AllChildren);
        }

        private bool holderInSet(UndirectedNode holder, List<TreeNode> set)
        {
            foreach (var child in set)
            {
                if (child.Holder == holder)
                {
                    return true;
                }
            }
            return false;
        }

        public TreeNode getTreeNodeOfHolderInAllChildren(UndirectedNode holder)
        {
            foreach (var child in AllChildren)
            {
                if (child.Holder == holder)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the path to the child of the tree node.
        /// This path contains all children nodes of the tree node (node instances)
        /// which are necessary to reach the child down the tree.
        /// The path contains this node if returning a path.
        /// </summary>
        public List<TreeNode> getPathToChild(TreeNode target)
        {
            return this.getPathToChild(target.Holder);
        }

        /// <summary>
        /// Gets the path to the child of the tree node.
        /// This path contains all children nodes of the tree node (node instances)
        /// which are necessary to reach the child down the tree.
        /// The path contains this node if returning a path.
        /// </summary>
        public List<TreeNode> getPathToChild(UndirectedNode target)
        {
            // Recursive descent: the first child that is or lists the target in AllChildren is
            // followed, and this node is put ahead of that child's own path. Example: R has child
            // C whose holder is T; R adds itself, C matches no child and returns [C], so the
            // result is [R, C]. When no child matches, the path is only this node, so a one-entry
            // result can mean this node holds the target or that it was not found.
            List<TreeNode> path = new List<TreeNode>();

            foreach (var child in Children)
            {
                if (child.holderInAllChildren(target) || child.Holder == target)
                {
                    path.Add(this);
                    path.AddRange(child.getPathToChild(target));
                    return path;
                }
            }

            path.Add(this);
            return path;
        }
    }

    public class ProbNode : Node
    {
        /// <summary>
        /// Parallel arrays: followerChances[i] is the chance of followers[i], read as a running sum
        /// in getOneFollower.
        /// </summary>
        private ProbNode[] followers;
        private double[] followerChances;
        protected Delegates.BooleanDelegate condition;

        public bool ConditionIsTrue
        {
            get { return condition == null || condition(); }
        }

        protected ProbNode() : base()
        {

        }

        public ProbNode(ProbNode follower) : base()
        {
            // Leaves followerChances null, which getOneFollower treats as a single follower at
            // index 0.
            init(new ProbNode[] { follower }, null, null);
        }

        public ProbNode(ProbNode follower, Delegates.BooleanDelegate condition) : base()
        {
            init(new ProbNode[] { follower }, null, condition);
        }

        public ProbNode(ProbNode[] followers) : base()
        {
            // getEqualChances reads this.followers to size its array, so the field must be set
            // before it is called.
            this.followers = followers;
            init(followers, getEqualChances(), null);
        }

        public ProbNode(ProbNode[] followers, Delegates.BooleanDelegate condition) : base()
        {
            this.followers = followers;
            init(followers, getEqualChances(), condition);
        }

        public ProbNode(ProbNode[] followers, double[] followerChances) : base()
        {
            init(followers, followerChances, null);
        }

        public ProbNode(ProbNode[] followers, double[] followerChances, Delegates.BooleanDelegate condition) : base()
        {
            init(followers, followerChances, condition);
        }

        private void init(ProbNode[] followers, double[] followerChances, Delegates.BooleanDelegate condition)
        {
            this.followers = followers;
            this.followerChances = followerChances;
            this.condition = condition;
        }

        public void setFollower(ProbNode follower)
        {
            this.followers = new ProbNode[] { follower };
            // A single follower with chance 1 goes through the weighted path in getOneFollower and
            // ends in its fallback, with the same outcome as the null-chance path.
            this.followerChances = new double[] { 1 };
        }

        public void setFollowers(ProbNode[] followers)
        {
            this.followers = followers;
            // Replaces the chances with equal shares sized to the new array, dropping any earlier
            // weights.
            this.followerChances = getEqualChances();
        }

        public void setFollowers(ProbNode[] followers, double[] followerChances)
        {
            this.followers = followers;
            this.followerChances = followerChances;
        }

        public ProbNode getOneFollower()
        {
            // The result is this node whenever the chosen follower's condition fails, so a walker
            // stays put and can try again on a later call.
            ProbNode follower = null;

            if (this.followerChances == null)
            {
                if (this.followers[0].ConditionIsTrue)
                {
                    follower = this.followers[0];
                }
                else
                {
                    follower = this;
                }
            }
            else
            {
                // The draw in [0,1) is compared against a running sum: with chances 0.3 and 0.7
                // and a draw of 0.5, index 0 fails because 0.5 > 0.3, the sum grows to 1.0, the
                // loop ends before index 1, and the fallback below picks the last follower.
                var rand = UtilRandom.Generator.NextDouble();
                var chanceSum = this.followerChances[0];

                for (int i = 0; i < this.followerChances.Length - 1; i++)
                {
                    // A follower whose band contains the draw but whose condition fails is passed
                    // over, and the draw is then tested against the sum that includes the next
                    // follower's chance.
                    if (rand <= chanceSum && this.followers[i].ConditionIsTrue)
                    {
                        follower = this.followers[i];
                        break;
                    }
                    else
                    {
                        chanceSum += this.followerChances[i + 1];
                    }
                }

                // The last follower is never tested in the loop; it is taken here whenever no
                // earlier one was, provided its condition holds.
                if (follower == null)
                {
                    if (this.followers[this.followers.Length - 1].ConditionIsTrue)
                    {
                        follower = this.followers[this.followers.Length - 1];
                    }
                    else
                    {
                        follower = this;
                    }
                }
            }

            return follower;
        }

        private double[] getEqualChances()
        {
            double[] followerChances = new double[this.followers.Length];

            for (int i = 0; i < followerChances.Length; i++)
            {
                followerChances[i] = 1.0 / followerChances.Length;
            }

            return followerChances;
        }
    }
}
