using System.Collections.Generic;

namespace SettlersEngine
{
    internal class PriorityQueue<T> where T : IIndexedObject
    {
        #region prop
        protected IComparer<T> mComparer;
        protected List<T> InnerList = new List<T>();

        public int Count
        {
            get { return InnerList.Count; }
        }
        #endregion


        #region ctor
        public PriorityQueue()
        {
            mComparer = Comparer<T>.Default;
        }

        //Pass another comparer to pop the lowest or the highest entrys first
        public PriorityQueue(IComparer<T> comparer)
        {
            mComparer = comparer;
        }

        public PriorityQueue(IComparer<T> comparer, int capacity)
        {
            mComparer = comparer;
            InnerList.Capacity = capacity;
        }
        #endregion


        #region private datahandling
        protected void SwitchElements(int i, int j)
        {
            var h = InnerList[i]; //Cache tmp
            InnerList[i] = InnerList[j];
            InnerList[j] = h;

            //Change index for easy finding
            InnerList[i].Index = i;
            InnerList[j].Index = j;
        }

        protected virtual int OnCompare(int i, int j)
        {
            return mComparer.Compare(InnerList[i], InnerList[j]);
        }
        #endregion


        #region public Datahandling
        public int Push(T item)
        {
            int p = InnerList.Count, p2;
            item.Index = InnerList.Count; //Find items by index

            InnerList.Add(item); //add item to the end of the list
            do
            {
                if (p == 0) break; //Break at top
                p2 = (p - 1) / 2;
                if (OnCompare(p, p2) < 0) //if parent is smaller switch and repeat
                {
                    SwitchElements(p, p2);
                    p = p2;
                }
                else break;
            } while (true);

            return p;
        }

        public T Pop()
        {
            var result = InnerList[0];
            var p = 0;

            //Move last item to the front while removing the last item
            InnerList[0] = InnerList[InnerList.Count - 1];
            InnerList[0].Index = 0;
            InnerList.RemoveAt(InnerList.Count - 1);

            result.Index = -1;
            while (true)
            {
                var pn = p;
                int p1 = 2 * p + 1, p2 = 2 * p + 2;
                if (InnerList.Count > p1 && OnCompare(p, p1) > 0) //left item is smaller
                    p = p1;
                if (InnerList.Count > p2 && OnCompare(p, p2) > 0) //compare with the other leaf
                    p = p2;

                if (p == pn) break; //Break because there is no smaller node anymore
                SwitchElements(p, pn);
            }

            return result;
        }

        //Should be called after Changing the "priority-object"
        public void Update(T item)
        {
            int c = InnerList.Count;
            //Switch with the parent while it is bigger
            while (item.Index > 0 && OnCompare((item.Index - 1) / 2, item.Index) > 0)
                SwitchElements((item.Index - 1) / 2, item.Index);
            //Switch with the smaller child while it is smaller
            while (true)
            {
                int p = item.Index, p1 = 2 * p + 1, p2 = 2 * p + 2;
                if (c > p1 && OnCompare(p, p1) > 0)
                    p = p1;
                if (c > p2 && OnCompare(p, p2) > 0)
                    p = p2;
                if (p == item.Index) break;
                SwitchElements(p, item.Index);
            }
        }

        //Get the "Prior" item without removing it
        public T Peek()
        {
            if (InnerList.Count > 0) return InnerList[0];
            else return default(T);
        }

        public void Clear()
        {
            InnerList.Clear();
        }
        #endregion
    }
}
