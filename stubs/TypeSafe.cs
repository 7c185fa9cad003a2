/*
 * Stand-in for TypeSafe's runtime types (not TypeSafe itself): the scene and sorting-layer entries
 * that the generated SR tables hold.
 */
namespace TypeSafe {
    public sealed class Scene {
        public Scene(string name, int index) { this.name = name; this.index = index; }
        public string name { get; private set; }
        public int index { get; private set; }
    }

    public sealed class SortingLayer {
        public SortingLayer(string name, int id) { this.name = name; this.id = id; }
        public string name { get; private set; }
        public int id { get; private set; }
    }
}
