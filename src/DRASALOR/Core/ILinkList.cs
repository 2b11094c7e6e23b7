/*
 * Implements a singly linked list: LinkNode<T> holds a value and the next node, and ILinkList<T>
 * keeps only Head, so every operation walks from Head in time linear in the length. Positions are
 * zero-based, and Insert, Remove and GetElemAt do nothing or return default(T) for out-of-range
 * indices instead of throwing. GetLength returns -1 for an empty list, which is why Insert and
 * Remove check IsEmpty before calling it.
 */
#pragma warning disable 0414
using System.Runtime.CompilerServices;

namespace DRASALOR.Core
{
    /// <summary>
    /// 链表节点
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LinkNode<T>
    {
        /// <summary>
        /// 节点上的数据 声明自身的类型
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 指向下一个节点的指针 声明自身的类型
        /// </summary>
        public LinkNode<T> Next { get; set; }
        /// <summary>
        /// 寄存器 构造函数
        /// </summary>
        public LinkNode()
        {
            Data = default(T); Next = null;
        }

        public LinkNode(T obj)
        {
            Data = obj; Next = null;
        }

        public LinkNode(T obj, LinkNode<T> pNext)
        {
            Data = obj; Next = pNext;
        }

        /// <summary>
        /// Clears this node's value and link; it does not touch the node that followed.
        /// </summary>
        public void Dispose()
        {
            Data = default(T); Next = null;
        }
    }


    public class ILinkList<T>
    {
        /// <summary>
        /// 单链表
        /// </summary>
        public LinkNode<T> Head { get; set; }

        public ILinkList()
        {
            Head = null;
        }

        public ILinkList(T obj)
        {
            Head = new LinkNode<T>(obj);
        }
        /// <summary>
        /// 向单链表中添加数据
        /// </summary>
        /// <param name="obj"></param>
        public void Append(T obj)
        {
            // Walks to the tail on each call, so appending n items costs time quadratic in n.
            LinkNode<T> tmp = null;
            if (Head == null)
            {
                Head = new LinkNode<T>(obj);
            }
            else
            {
                // Two-node case handled directly; the loop below gives the same result for it.
                if (Head.Next == null)
                {
                    Head.Next = new LinkNode<T>(obj);
                }
                else
                {
                    tmp = Head;
                    while (tmp.Next != null)
                        tmp = tmp.Next;
                    tmp.Next = new LinkNode<T>(obj);
                }
            }
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public virtual void Dispose()
        {
            // Releases node contents but leaves Head set, so IsEmpty still returns false
            // afterwards; Clear is what empties the list.
            if (IsEmpty())
                return;
            LinkNode<T> tmp = Head;
            while (tmp.Next != null)
            {
                LinkNode<T> disposeOne = tmp.Next;
                tmp = tmp.Next;
                disposeOne.Dispose();
            }
            if (Head != null)
                Head.Dispose();
        }

        /// <summary>
        /// 向第i个位置插入元素
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="i"></param>
        public void Insert(T obj, int i)
        {
            // An empty list ignores Insert, so the first element must come from Append or the
            // one-value constructor.
            if (IsEmpty())
                return;

            int length = GetLength();

            // The new node is linked after the node at index i, so it lands at index i+1; only 0
            // <= i < length-1 is accepted, so nothing is ever placed at the head or after the
            // tail.
            if (i >= 0)
            {
                if (i < length - 1)
                {
                    int index = 0;
                    LinkNode<T> tmp = Head;
                    LinkNode<T> insertOne = new LinkNode<T>(obj);
                    // Example: in [A,B,C] with i = 1, tmp moves from A to B, then X is linked
                    // between B and C, giving [A,B,X,C].
                    do
                    {
                        if (i == index)
                        {
                            insertOne.Next = tmp.Next;
                            tmp.Next = insertOne;
                            break;
                        }
                        ++index;
                        tmp = tmp.Next;
                    } while (tmp.Next != null && index < length - 1);
                }
            }
        }

        /// <summary>
        /// 移除第i个元素
        /// </summary>
        /// <param name="i"></param>
        public void Remove(int i)
        {
            if (IsEmpty())
                return;
            int length = GetLength();

            if (i >= 0)
            {
                if (i <= length - 1)
                {
                    LinkNode<T> tmp = Head;
                    // Removing index 0 just moves Head, which also empties a one-node list.
                    if (i == 0)
                        Head = Head.Next;
                    else if (i == length - 1)
                    {
                        // Walks length-2 steps to reach the second-to-last node and cuts off the
                        // tail.
                        for (int k = 0; k < length - 2; k++)
                        {
                            tmp = tmp.Next;
                        }
                        tmp.Next = null;
                    }
                    else
                    {
                        // tmp trails one node behind k, so at k == i it is the node before the one
                        // removed; e.g. Remove(2) on [A,B,C,D] links B straight to D.
                        for (int k = 1; k < length - 1; k++)
                        {
                            if (k == i)
                            {
                                tmp.Next = tmp.Next.Next;
                                break;
                            }
                            tmp = tmp.Next;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取第i个元素未实验
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public T GetElemAt(int i)
        {
            // Returns default(T) both on a miss and when the stored value is default, so callers
            // cannot tell them apart.
            if (IsEmpty())
                return default(T);

            int index = 0;
            LinkNode<T> tmp = Head;
            // A negative i skips the loop and fails the index check below, giving default(T).
            while (tmp.Next != null && index < i)
            {
                tmp = tmp.Next;
                index++;
            }
            if (index != i)
                return default(T);
            return tmp.Data;
        }

        /// <summary>
        /// 定位函数, 根据value定位, 返回value在链表中的位置, 若没找到, 返回-1
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int Locate(T value)
        {
            if (IsEmpty())
                return -1;
            int index = 0;
            LinkNode<T> tmp = Head;
            // Uses Equals, so overridden equality applies; the first matching node wins.
            while (!tmp.Data.Equals(value) && tmp.Next != null)
            {
                tmp = tmp.Next;
                index++;
            }
            if (!tmp.Data.Equals(value))
                return -1;
            return index;
        }

        /// <summary>
        /// //获取链表长度
        /// </summary>
        /// <returns></returns>
        public int GetLength()
        {
            // Returns -1 rather than 0 for an empty list; callers must check IsEmpty first.
            if (IsEmpty())
                return -1;
            int index = 0;
            LinkNode<T> tmp = Head;
            while (tmp.Next != null)
            {
                tmp = tmp.Next;
                index++;
            }
            return index + 1;
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <returns></returns>
        public void Clear()
        {
            if (IsEmpty())
                return;
            // Only drops the reference to the first node; the nodes themselves are not disposed.
            Head = null;
        }
        /// <summary>
        /// 判断是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return Head == null;
        }
        /// <summary>
        /// 遍历元素
        /// </summary>
        public void ShowMe()
        {
            if (IsEmpty())
                return;
            int index = 0;
            LinkNode<T> tmp = Head;

            while (tmp.Next != null)
            {
                tmp = tmp.Next;
                index++;
            }
        }
    }
}
