using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Keeps NWWW's downloads. A download belongs to the behaviour that started it: once that
/// behaviour is destroyed (its coroutine with it), the transfer is cancelled and its side file
/// removed, instead of running on unseen.
/// </summary>
public class WWWDisposer : MonoBehaviour
{
	public delegate void OnDownload(NWWW www);

	internal static WWWDisposer host;

	class Transfer
	{
		public MonoBehaviour owner;
		public Task task;
		public CancellationTokenSource cancel;
	}
	readonly List<Transfer> transfers = new List<Transfer>();

	internal void Keep(MonoBehaviour owner, Task task, CancellationTokenSource cancel)
	{
		if (owner == null)
			return;
		transfers.Add(new Transfer { owner = owner, task = task, cancel = cancel });
	}

	void Update()
	{
		for (int i = transfers.Count - 1; i >= 0; i--)
		{
			Transfer t = transfers[i];
			if (t.task.IsCompleted)
			{
				t.cancel.Dispose();
				transfers.RemoveAt(i);
			}
			else if (!t.owner)
			{
				t.cancel.Cancel();
			}
		}
	}

	void OnDestroy()
	{
		foreach (Transfer t in transfers)
			t.cancel.Cancel();
	}
}
