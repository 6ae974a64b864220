#ifndef TIMER_H
#define TIMER_H

void timer_init(void);

#endif
