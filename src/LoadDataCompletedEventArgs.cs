/*
 * Wraps a string array, exposing it through a privately set property.
 */
namespace ComFly_030 {
    public class LoadDataCompletedEventArgs {

        public string[] data { get; private set; }

        public LoadDataCompletedEventArgs(string[] data) {
            this.data = data;
        }
    }
}
