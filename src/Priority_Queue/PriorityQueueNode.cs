namespace Priority_Queue
{
    /// <summary>
    /// Base type for items in a priority queue, holding their ordering data.
    /// </summary>
    public class PriorityQueueNode
    {
        public double Priority { get; set; }

        /// <summary>
        /// Represents the order in which nodes were added to the queue.
        /// </summary>
        public long InsertionIndex
        {
            get; set;
        }

        public int QueueIndex
        {
            get; set;
        }
    }
}
