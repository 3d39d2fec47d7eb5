/*
 * Declares enum options choosing a tree walk's direction and traversal order.
 */
using UnityEngine;

namespace System.Collections.Generic {
    public enum TreeTraversalDirection {
        TopDown,
        BottomUp,
    }
    
    public enum TreeTraversalType {
        Siblings,
        DepthFirst,
        BreadthFirst,
    }
}
